/*
 * Creates the card named by the "card" parameter at the ability's card level and adds it to the
 * caster's team as a unit or support card, chosen by its preset type. It then shuffles that team's
 * cards.
 */
namespace Terminus.Core.Effects.PropertyBased
{
	public class AddCard : OperationEffectBase
	{
		public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
		{
			var card = CardFactory.CreateCard(param.AsString("card"), ability.CardLevel);
		    if (card.preset.Type == CardPresetType.Unit)
		    {
		        caster.team.AddUnitCard(card);
		    }
		    else
		    {
		        caster.team.AddSuppotCard(card);
		    }
			caster.team.ShuffleCards();
		}
	}
}
