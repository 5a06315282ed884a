/*
 * Raises how many support or unit cards the caster's match allows by the "amount" parameter and
 * records the change under stat code 1000 or 1001. Any other "card" value changes nothing.
 */
namespace Terminus.Core.Effects.PropertyBased {
	public class CardUsage : OperationEffectBase
	{
		public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
		{
			uint uniqId = GetUniqId();
			string typeStr = param.AsString("card");
			int amount = param.AsInt("amount");
			switch (typeStr)
			{
				case "support":
					caster.team.match.supportCardCanUseCount += amount;
					result.difResult.Add(new ModificationParam(target, 1000, amount, caster, amount, tag) { uniqId = uniqId });
					break;
				case "unit":
					caster.team.match.unitCardCanUseCount += amount;
					result.difResult.Add(new ModificationParam(target, 1001, amount, caster, amount, tag) { uniqId = uniqId });
					break;
			}
		}
	}
}
