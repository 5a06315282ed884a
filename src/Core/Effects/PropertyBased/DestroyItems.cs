/*
 * Records destroy entries for the target's items in enumeration order, at most amount of them and
 * all under one id. With amount 0 or less nothing is recorded, and the items are not removed here.
 */
namespace Terminus.Core.Effects.PropertyBased
{
    public class DestroyItems : OperationEffectBase
    {
        public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
        {
            uint uniqueId = GetUniqId();

            int amount = param.AsInt("amount");

            foreach (var item in target.items)
            {
                if (amount <= 0)
                    return;
                
                result.difResult.Add(new ModificationParam(target, 17, 0, caster, 0, tag)
                    {
                        destroyBuf = item,
                        uniqId = uniqueId
                    }
                );
                amount--;

            }
        }
    }
}
