/*
 * Resolves a damage hit from caster to target, changing the target's and caster's stats directly
 * and appending one entry per change to result.difResult. Apply sends hero casters to SpellDamage,
 * which reads every number from the effect parameters, and all other casters to CasterDamage,
 * which starts from the caster's own stats. Both paths reduce a running value in the same order:
 * armor, then clamp, then shield, then optional buff destruction, HP loss and knockback.
 * DoKnockback moves no unit itself; it plans the pushed chain as Cmd targets and records them in
 * one entry.
 */
using Terminus.Core.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Terminus.Extensions;

namespace Terminus.Core.Effects.PropertyBased
{
    public class Damage : OperationEffectBase
    {
        public override void Apply(Ability ability, Unit caster, Unit target, OperationEffectParams param, BattleProcessorResult result)
        {
            if (caster.isHero)
            {
                SpellDamage(caster, target, param, result);
                return;
            }

            CasterDamage(caster, target, param, result);
        }

        private void SpellDamage(Unit caster, Unit target, OperationEffectParams param,
            BattleProcessorResult result)
        {
            int amount = param.AsInt("amount");
            int destroy = param.AsInt("destroy");
            int knock = param.AsInt("knock");

            // Multiplies amount by the count of the caster's team units from AliveUnits that carry
            // the tag, so with none it becomes 0. Example: amount 5 and three tagged units give
            // 15.
            string casterUnitMiltiplierTag = param.AsString("casterUnitMiltiplierTag");
            if (casterUnitMiltiplierTag.IsNotNullOrEmpty())
            {
                int unitCount = caster.team.AliveUnits().Count(x => x.tags.Contains(casterUnitMiltiplierTag));
                amount *= unitCount;
            }
            
            int amountWithArmor = amount;

            // Armor subtracts with a floor of 0, then clamp caps the rest. Continuing the example,
            // armor 4 and clamp 6 give min(11, 6) = 6.
            if (target.armor > 0)
            {
                amountWithArmor = Math.Max(amountWithArmor - target.armor, 0);
            }

            if (target.clamp > 0)
            {
                amountWithArmor = Math.Min(amountWithArmor, target.clamp);
            }

            // A shield swallows the whole hit. A positive remainder costs one point of stat 7 with
            // its own entry, and the damage becomes 0 either way, so the later checks on
            // amountWithArmor > 0 also skip buff destruction.
            if (target.shield > 0)
            {
                if (amountWithArmor > 0)
                {
                    target.stat[7].Modify(-1);
                    result.difResult.Add(new ModificationParam(target, 7, -1, caster, -1, tag));
                }

                amountWithArmor = 0;
            }

            if (destroy > 0 && amountWithArmor > 0 && target.buffList.Any())
            {
                // Names the last buff in the list. The entry records it, and the list is not
                // changed here.
                Buf item = target.buffList.Last();

                result.difResult.Add(new ModificationParam(target, 17, 0, caster, 0, tag)
                    {
                        destroyBuf = item
                    }
                );
            }

            // The entry is written even when armor or shield cut the hit to 0, as long as the raw
            // amount was positive. It holds the applied change (-6 in the example) and the raw one
            // (-15).
            if (amountWithArmor > 0 || amount > 0)
            {
                target.stat[Stat.Hp].Modify(-amountWithArmor);
                result.difResult.Add(new ModificationParam(target, Stat.Hp, -amountWithArmor, caster, -amount, tag));
            }

            if (knock > 0)
            {
                DoKnockback(caster, target, knock, -target.team.dir, result);
            }
        }

        private void CasterDamage(Unit caster, Unit target, OperationEffectParams param,
            BattleProcessorResult result)
        {
            // One id shared by the entries of this hit; the knockback draws its own.
            uint uniqueId = GetUniqId();
            int amount = caster.at;
            if (param.IsExists("amount")) amount = param.AsInt("amount");

            int damage = amount;

            // Against heroes brutal is added and caution subtracted, each step floored at 1: at 3,
            // brutal 2 and caution 6 give 5, then 1.
            if (target.isHero)
            {
                damage = Math.Max(1, damage + caster.brutal);
                damage = Math.Max(1, damage - caster.caution);

            }



            int amountWithArmor = damage;

            // A nonzero ignore on the caster skips armor, shootarmor and clamp, but not the
            // shield; shootarmor counts only against casters tagged shooter.
            if (target.armor > 0 && caster.ignore == 0)
            {
                amountWithArmor = Math.Max(amountWithArmor - target.armor, 0);
            }

            if (target.shootarmor > 0 && caster.ignore == 0 && caster.tags.Contains("shooter"))
            {
                amountWithArmor = Math.Max(amountWithArmor - target.shootarmor, 0);
            }

            if (target.clamp > 0 && caster.ignore == 0)
            {
                amountWithArmor = Math.Min(amountWithArmor, target.clamp);
            }

            if (target.shield > 0)
            {
                if (amountWithArmor > 0)
                {
                    target.stat[7].Modify(-1);
                    result.difResult.Add(new ModificationParam(target, 7, -1, caster, -1, tag)
                        { uniqId = uniqueId });
                }

                amountWithArmor = 0;
            }
            // Poison replaces any positive damage against a non-hero with the target's current HP.
            // It runs after the shield, so a shielded target still takes 0.
            if (caster.poison > 0 && amountWithArmor > 0 && !target.isHero)
            {
                amountWithArmor = target.hp;
            }

            // Drain heals the caster by its full drain value whenever the hit lands, whatever its
            // size. The entry holds only the HP change actually seen and is skipped when that
            // change is 0.
            if (caster.drain > 0 && amountWithArmor > 0)
            {
                int casterHp = caster.hp;
                caster.stat[Stat.Hp].Modify(caster.drain);
                int dif = caster.hp - casterHp;
                if (dif > 0)
                    result.difResult.Add(new ModificationParam(caster, Stat.Hp, dif, caster, dif, tag)
                        { uniqId = uniqueId });
            }

            if (caster.destroy > 0 && amountWithArmor > 0 && target.buffList.Any())
            {
                Buf item = target.buffList.Last();

                result.difResult.Add(new ModificationParam(target, 17, 0, caster, 0, tag)
                    {
                        uniqId = uniqueId,
                        destroyBuf = item
                    }
                );
            }

            if (amountWithArmor > 0 || damage > 0)
            {
                target.stat[Stat.Hp].Modify(-amountWithArmor);
                result.difResult.Add(new ModificationParam(target, Stat.Hp, -amountWithArmor, caster, -damage, tag)
                    { uniqId = uniqueId });
            }

            if (caster.knock > 0)
            {
                DoKnockback(caster, target, caster.knock, -target.team.dir, result);
            }
        }

        /// <summary>
        /// Spends one point of force per push. Each step walks from the last position along the
        /// shift, adding every unit met to the chain; the first cell that holds no unit decides
        /// whether the whole chain moves.
        /// </summary>
        private void DoKnockback(Unit caster, Unit target, int knockForce, IntVector2 knockDir,
            BattleProcessorResult result)
        {
            uint uniqueId = GetUniqId();

            IntVector2 shiftVector = knockDir.TruncateToDirection();

            var position = target.pos;
            var steps = new List<Cmd>() {new Cmd(target)};


            var ground = target.team.match.ground;
            Unit prevUnit = target;

            for (int step = knockForce; step > 0; step--)
            {
                bool canKnock = false;
                while (true)
                {
                    position += shiftVector;
                    GroundCell cell = ground.GetCell(position);
                    // Leaving the ground, an obstacle or a hero cell ends the whole knockback,
                    // because canKnock stays false.
                    if (cell == null || cell.obstacle || cell.heroCell)
                    {
                        break;
                    }

                    if (cell.unit == null)
                    {
                        // An empty cell still blocks when it is a start position of the team
                        // opposing the last unit in the chain.
                        if (prevUnit != null && prevUnit.team.opposite.startPositions.Contains(cell.pos))
                            canKnock = false;
                        else
                            canKnock = true;
                        break;
                    }

                    prevUnit = cell.unit;

                    steps.Add(new Cmd(cell.unit));
                }

                if (!canKnock)
                    break;

                // Only the planned destinations shift, and the walk resumes past the cell just
                // filled. Example: force 2, target at (3,0) pushed along (1,0), a unit at (4,0),
                // (5,0) empty and (6,0) an obstacle. Step one moves both by one, step two hits the
                // obstacle, so they end at (4,0) and (5,0).
                steps.ForEach(x => { x.to += shiftVector; });
            }

            // The entry is added even when nothing moved. It carries the force and every Cmd, the
            // target's own included.
            var pd = new ModificationParam(target, 16, 0, caster, knockForce, tag) {uniqId = uniqueId};
            pd.KnockbackSteps = steps.ToArray();
            result.difResult.Add(pd);
        }


        /// <summary>
        /// One planned move: the unit and where it ends up, starting from its current position.
        /// </summary>
        public class Cmd
        {
            public Unit unit;
            public IntVector2 to;

            public Cmd(Unit _unit)
            {
                unit = _unit;
                to = _unit.pos;
            }
        }
    }
}
