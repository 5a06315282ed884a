/*
 * Heals the target and records the change to its HP. The base is stat 19 of the caster unless an
 * amount parameter is given, and the mod parameter can scale it.
 */
using System;
using System.Linq;
using Terminus.Extensions;

namespace Terminus.Core.Effects.PropertyBased
{
    public class Heal : OperationEffectBase
    {
        public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
        {
            uint uniqueId = GetUniqId();

            int amount = caster[19];

            if (param.IsExists("amount"))
                amount = param.AsInt("amount");

            string mod = param.AsString("mod");
            switch (mod)
            {
                case "item_count":
                    // Example: amount 3 and four items on the target heal 12.
                    amount *= target.items.Count();

                    break;
                case "ally_count":
                    string allyTag = param.AsString("ally_tag");
                    // Counts the units of the caster's team that carry ally_tag, or all of them
                    // when the tag is null or empty. A count of 0 makes the heal 0.
                    int allyCount = caster.team.units.Count(x =>
                        allyTag.IsNullOrEmpty() || x.tags.Any(y => y == allyTag)
                    );
                    amount *= allyCount;
                    break;
                default:
                    break;
            }

            int statToHeal = Stat.Hp;
            int hp = target[statToHeal];
            target.stat[statToHeal].Modify(amount);
            // dif is the change actually seen on the stat. It is recorded beside the requested
            // amount, and the two can differ.
            int dif = target[statToHeal] - hp;

            result.difResult.Add(new ModificationParam(target, statToHeal, dif, caster, amount, tag)
                { uniqId = uniqueId });
        }
    }
}
