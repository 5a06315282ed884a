/*
 * Gives the caster's team up to count cards, each picked at random from the comma-separated cards
 * parameter at the ability's card level. It then records one cards_given entry, even when no card
 * was given.
 */
using System.Collections.Generic;
using System.Linq;
using Terminus.Extensions;

namespace Terminus.Core.Effects.PropertyBased
{
    public class GiveRandomCard : OperationEffectBase
    {
        public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
        {
            var cards = param.AsString("cards");
            int count = param.AsInt("count");

            var cardNames = cards.Split(',').ToList();
            
            for (int i = 0; i < count; i++)
            {
                if (cardNames.Count == 0)
                    break;

                string chosenCardName = cardNames.GetRandom();
                
                caster.team.AddRoundCard(chosenCardName, ability.CardLevel);
                // Each pick is removed, so a name repeats only if it was listed twice, because
                // Remove drops only the first match. With count 3 and two names, the loop stops
                // after two.
                cardNames.Remove(chosenCardName);
            }

            result.difResult.Add(new ModificationParam(caster, 1002, 0, caster, 0, "cards_given") {uniqId = GetUniqId()});
        }
    }
}
