/*
 * Adds the card named by the card parameter to the caster's team at the ability's card level, then
 * records one cards_given entry on the caster.
 */
namespace Terminus.Core.Effects.PropertyBased
{
    public class GiveCard : OperationEffectBase
    {
        public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
        {
            var card = param.AsString("card");
            caster.team.AddRoundCard(card, ability.CardLevel);
            result.difResult.Add(new ModificationParam(caster, 1002, 0, caster, 0, "cards_given") {uniqId = GetUniqId()});
        }
    }
}
