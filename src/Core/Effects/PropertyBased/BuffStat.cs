/*
 * Records a buff of one stat on the target without changing the unit. The amount is scaled by the
 * chosen mod, rounded away from zero, and stored as both delta and sourceDelta with buff set.
 */
using Terminus.Core.Helper;
using System.Linq;
using Terminus.Extensions;

namespace Terminus.Core.Effects.PropertyBased
{
	public class BuffStat : OperationEffectBase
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
					// With an empty ally_tag every unit of the caster's team counts; for example,
					// amount 1.5 with 3 such units gives 4.5, which rounds to 5.
					int count = caster.team.units.Count(x =>
					{
						return allyTag.IsNullOrEmpty() ? true : x.tags.Any(y => y == allyTag); 
					});
					amount *= count;
					break;
			}

			int stat = Stat.ToStat(statString);
			int delta = amount.toFixed();

			result.difResult.Add(new ModificationParam(target, stat, delta, caster, delta, tag) { uniqId = uniqId, buff = true });
		}
	}
}
