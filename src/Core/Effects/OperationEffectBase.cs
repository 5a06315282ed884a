/*
 * Provides the base type for effects, a shared id counter and a lookup from name to effect.
 * Effects live once in a static table, so CreateEffect hands back the same instance on every call,
 * including any tag set on it.
 */
using Terminus.Core.Effects.PropertyBased;

namespace Terminus.Core.Effects {
	using System;

	public static class FloatExtension
	{
		/// <summary>
		/// Rounds away from zero: 2.3 gives 3, -2.3 gives -3, and 0 gives 0 because its sign is 0.
		/// </summary>
		public static int toFixed(this float src)
		{
			int signI = Math.Sign(src);
			int fixedSrc = (int) Math.Ceiling(Math.Abs(src) + float.Epsilon);
			return fixedSrc * signI;
		}
	}

	public class OperationEffectBase
	{
		static		uint uniqId = 0;
		public static uint GetUniqId()
		{
			// Post-increment, so the first id is 0; the counter is shared by every caller.
			return uniqId++;
		}

		public string tag { get; set; }

		public virtual void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
		{
		}
	}

	public class OperationEffectFactory
	{
		public static OperationEffectBase CreateEffect(string name)
		{
			OperationEffectBase obj;
			// An unknown name leaves obj null, and null is returned.
			_effects.TryGetValue(name, out obj);
			return obj;
		}

		private static System.Collections.Generic.Dictionary<string, OperationEffectBase> _effects = new System.Collections.Generic.Dictionary<string, OperationEffectBase>()
		{
			{"CHANGE_STAT", new ChangeStat()},
			{"BUFF_STAT",   new BuffStat()},
			{"DAMAGE",      new Damage()},
			{"HEAL",        new Heal()},
			{"DESTROY_ITEMS", new DestroyItems()},
			{"SPAWN_UNIT",  new SpawnUnit()},
			{"ADD_CARD", new AddCard()},
			{"GIVE_CARD", new GiveCard()},
			{"ADD_ABILITY", new AddAbility()},
			{"CARD_USAGE", new CardUsage()},
			{"RANDOM_SWAP", new RandomSwap()},
			{"GIVE_RANDOM_CARD", new GiveRandomCard()}
		};
	}
}
