/*
 * Gives the target a copy of the ability named by the "ability" parameter, at the card level of
 * the triggering ability and marked hiddenUnitInfo. An unknown name adds nothing, and no change is
 * recorded in the result.
 */
namespace Terminus.Core.Effects.PropertyBased {
	/// <summary>
	/// Добавления способности юниту на таргет
	/// ability – тег способности
	/// </summary>
	public class AddAbility : OperationEffectBase
	{
		public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
		{
		    Ability addedAbility = AbilityManager.GetByIdClone(param.AsString("ability"), ability.CardLevel);
		    if (addedAbility != null)
            {
	            addedAbility.hiddenUnitInfo = true;
				target.abilities.Add(addedAbility);
			}
		}
	}
}
