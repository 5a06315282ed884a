/*
 * Moves the target to a random free cell that is not a start position of either team, through
 * BattleProcessor.ExecuteMove, and records a swap_unit entry on the target.
 */
using System.Linq;
using Terminus.Extensions;

namespace Terminus.Core.Effects.PropertyBased
{
    public class RandomSwap : OperationEffectBase
    {
        public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
        {
            var freeCells = caster.team.match.ground.allCells
                .Where(x => x.isFree)
                .Select(x => x.pos)
                .Except(caster.team.startPositions)
                .Except(caster.team.opposite.startPositions)
                .ToArray();
            
            // With no such cell the effect does nothing and records no entry.
            if (freeCells.Length == 0)
                return;
            var cellPos = freeCells.GetRandom();
            var cell = caster.team.match.ground.GetCell(cellPos);
            BattleProcessor.ExecuteMove(target, cell);
            result.difResult.Add(new ModificationParam(target, 1002, 0, caster, 0, "swap_unit")
                {
                    uniqId = GetUniqId()
                }
            );
        }
    }
}
