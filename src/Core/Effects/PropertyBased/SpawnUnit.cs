/*
 * Creates a unit at the ability's card level on a random free start position of the caster's team.
 * The unit is added to the team before it is placed. When every start position is taken, nothing
 * is created and no entry is recorded.
 */
using System.Linq;
using Terminus.Core.Helper;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Core.Effects.PropertyBased
{
    public class SpawnUnit : OperationEffectBase
    {
        public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
        {
            string techName = param.AsString("unit");
            Ground ground = caster.team.match.ground;
            
            var startPositions = caster.team.startPositions.Where(
                x => ground.GetCell(x).isFree
            ).ToList();

            if (startPositions.Any())
            {
                var position = startPositions.GetRandom();
                DoSpawnUnit(caster, techName, ability.CardLevel, position, result);
                
            }
        }
        
        /// <summary>
        /// Places the unit at pos without checking that the cell is free; Apply passes only free
        /// cells. The spawn_unit entry goes on the caster, not on the new unit.
        /// </summary>
        public void DoSpawnUnit(Unit caster, string techName, int level, IntVector2 pos, BattleProcessorResult result)
        {
            Unit unit = CardFactory.CreateUnitFromScratch(techName, level);
            caster.team.AddUnit(unit);
            GroundCell gridCell = caster.team.match.ground.GetCell(pos);
            BattleProcessor.ExecuteMove(unit, gridCell);
        
            result.difResult.Add(new ModificationParam(caster, 1002, 0, caster, 0, "spawn_unit") {uniqId = GetUniqId()});
        }
    }
}
