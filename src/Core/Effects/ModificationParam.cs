/*
 * Holds one change produced by an effect: a stat change on a target, a knockback sequence or a
 * removed buff, told apart by which of KnockbackSteps and destroyBuf is set. Add and Reverse
 * change the instance itself and return it, while Clone gives a shallow copy.
 */
using Terminus.Core.Effects.PropertyBased;
using Terminus.Core.Helper;

namespace Terminus.Core.Effects
{
	public class ModificationParam
	{
		public uint     uniqId;
		public Unit     caster;
		public Unit     target;
		public Team     casterTeam;
		public Team     targetTeam;
		public int      stat;
		public int      delta;
		public int      sourceDelta;
		public string   tag;
		public bool     statsShown;
		public bool     buff;
		public Damage.Cmd[] KnockbackSteps;
		public Buf      destroyBuf;

		public ModificationParam(Unit _target, int _stat, int _delta, Unit _caster, int _sourceDelta, string _tag)
		{
			target      = _target;
			stat        = _stat;
			delta       = _delta;
			sourceDelta = _sourceDelta;
			caster   = _caster;
			tag = _tag;

			uniqId = OperationEffectBase.GetUniqId();
		}


		/// <summary>
		/// Leaves uniqId at 0 and target, stat and both deltas at their defaults, because only the
		/// stat constructor draws an id from the shared counter.
		/// </summary>
		public ModificationParam(Damage.Cmd[] Knockback, string _tag)
		{
			KnockbackSteps = Knockback;
			tag = _tag;
		}

		public int DeltaAbs =>
			System.Math.Abs(delta);
		
		/// <summary>
		/// Sums only delta, never sourceDelta. It does so only when the stats match and this entry
		/// has no target or the same target as other; in every other case this is returned
		/// unchanged.
		/// </summary>
		public ModificationParam Add(ModificationParam other)
		{
			if (target == null && stat == other.stat)
			{
				delta += other.delta;
			}
            else if (target == other.target && stat == other.stat)
            {
                delta += other.delta;
            }
            return this;
		}

		public bool isStat =>
			!isKnockback && !isDestroyBuff;

		public bool isKnockback =>
			KnockbackSteps != null;

		public bool isSpawnUnit =>
			tag == "spawn_unit";

		public bool isDestroyBuff =>
			destroyBuf != null;


		public ModificationParam Clone()
		{
			// Shallow copy: reference fields such as the units, teams and the KnockbackSteps array
			// are shared with the original.
			return (ModificationParam)MemberwiseClone();
		}


		/// <summary>
		/// Изменяет знак каждой дельты на противоположный. Не создает копию. 
		/// </summary>
		public ModificationParam Reverse()
		{
			delta = -delta;
			sourceDelta = -sourceDelta;

			return this;
		}
	}
}
