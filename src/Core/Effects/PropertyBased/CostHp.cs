/*
 * Both effects change the caster's hp directly and record the change only when it is nonzero:
 * AutoRegen adds the caster's regen and CostHp subtracts the ability's hp cost. Their Apply
 * methods do not override the base signature, so they are called directly.
 */
using Terminus.Core.Helper;
using UnityEngine;

namespace Terminus.Core.Effects.PropertyBased
{
	public class AutoRegen : OperationEffectBase
	{
		public void Apply(Unit caster, BattleProcessorResult result)
		{
			uint uniqId = GetUniqId();
			int delta = caster.regen;
			int stat = Stat.Hp;

			int lastHP = caster[stat];
			caster.stat[stat].Modify(delta);
			// As in ChangeStat, delta holds the change actually made and sourceDelta the requested
			// one.
			int hpDif = caster[stat] - lastHP;

			if (hpDif != 0)
			{
				result.difResult.Add(new ModificationParam(caster, stat, hpDif, caster, delta, tag) { uniqId = uniqId });
			}
		}
	}

	public class CostHp : OperationEffectBase
	{
		public void Apply(Unit caster, Ability ability, BattleProcessorResult result)
		{
			uint uniqId = GetUniqId();
			int delta = -ability.Costhp;
			int stat = Stat.Hp;

			int lastHP = caster[stat];
			caster.stat[stat].Modify(delta);
			int hpDif = caster[stat] - lastHP;

			if (hpDif != 0)
			{
				result.difResult.Add(new ModificationParam(caster, stat, hpDif, caster, delta, tag) { uniqId = uniqId });
			}
		}
	}
}
