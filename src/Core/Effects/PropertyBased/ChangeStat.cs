/*
 * Applies the scaled, rounded amount to one stat of the target and records the change, using the
 * same mod scaling as BuffStat.
 */
using Terminus.Core.Helper;
using System;
using System.Linq;
using Terminus.Extensions;

namespace Terminus.Core.Effects.PropertyBased {
	/// <summary>
	/// Изменения статов цели на указанное значение
	/// </summary>
	public class ChangeStat : OperationEffectBase
	{
		public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
		{
			uint uniqId = GetUniqId();
			string statString = param.AsString("stat");
			float amount = param.AsFloat("amount");

			string mod = param.AsString("mod");
			switch (mod)
			{
				case "item_count":
					amount *= target.items.Count();
					break;
				case "ally_count":
					string allyTag = param.AsString("ally_tag");
					int count = caster.team.units.Count(x =>
					{
						return allyTag.IsNullOrEmpty() ? true : x.tags.Any(y => y == allyTag); 
					});
					amount *= count;
					break;
			}

			int delta = amount.toFixed();
			int stat = Stat.ToStat(statString);
			// The recorded delta is the change actually made by Modify, while sourceDelta keeps
			// the requested amount. The two differ when Modify applies less; for example, a stat
			// at 8 that rises only to 10 on +5 records 2 and 5.
			int lastHP = target[stat];
			target.stat[stat].Modify(delta);
			int hpDif = target[stat] - lastHP;
			result.difResult.Add(new ModificationParam(target, stat, hpDif, caster, delta, tag) { uniqId = uniqId });
		}
	}
}
