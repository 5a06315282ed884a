/*
 * Coroutine helpers for tutorial scripts, plus a switch for battle UI input. Most helpers yield
 * once per frame until a game condition holds. Waiting for a cell swaps the ground view's click
 * and long-tap handling for local handlers. Once the expected cell is hit, it unsubscribes them
 * and clears both bypass flags.
 */
using System.Collections;
using Terminus.Core;
using Terminus.Core.Helper;
using Terminus.Game.Unity;

namespace Terminus.Story.Tutorials
{
    public static class TutorialsUtility
    {
        public static void SetBattleUIInteractable(bool isInteractable)
        {
            BattleUIManager.Instance.canvasGroup.interactable = isInteractable;
        }
        
        public static IEnumerator WaitForAbilitySelected(string abilityId, MatchContext context = null)
        {
            context = EnsureExists(context);
            yield return null;
        }

        public static IEnumerator WaitForTargetStatSelected(int targetStat, MatchContext context = null)
        {
            context = EnsureExists(context);
            yield return null;
        }

        private static MatchContext EnsureExists(MatchContext matchContext)
            => matchContext ?? SceneManager.Context;

        public static IEnumerator WaitForNextTeamTurn(Team team)
        {
            var match = team.match;
            // Returns once the active team is no longer this team and then no longer its opposite.
            // Started during the opponent's turn, it ends when that turn ends.
            while (match.activeTeam == team)
            {
                yield return null;
            }

            while (match.activeTeam == team.opposite)
            {
                yield return null;
            }
        }

        public static IEnumerator WaitForTargetSelected(Unit targetUnit, MatchContext context = null)
        {
            context = EnsureExists(context);
            yield return null;
        }

        public static IEnumerator WaitForCellClicked(IntVector2 cellCoordinates, GroundView groundView, bool secondaryAction = false)
        {
            var clicked = false;
            // clicked becomes true only when the cell view and its cell exist and the cell sits at
            // cellCoordinates.
            void OnLeftClick(GroundCellView c) => clicked = c != null && c.cell != null && c.cell.pos == cellCoordinates;
            void OnLongTapClick(GroundCellView c) => clicked = false;
            
            void OnPrimaryAction(GroundCellView c)
            {
                // With secondaryAction set, the roles swap: left clicks never count, and only a
                // long tap on the cell ends the wait.
                var action = secondaryAction ? (System.Action<GroundCellView>)OnLongTapClick : OnLeftClick;
                action(c);
            }

            void OnSecondaryAction(GroundCellView c)
            {
                var action = secondaryAction ? (System.Action<GroundCellView>)OnLeftClick : OnLongTapClick;
                action(c);
            }

            // Sets the bypass flag for the input that is not being waited for: waiting for a long
            // tap sets the primary flag.
            if (secondaryAction) {
                groundView.IsPrimaryCellInteractionBypassed = true;
            }
            else {
                groundView.IsSecondaryCellInteractionBypassed = true;
            }

            groundView.onCellLeftClick.Receive += OnPrimaryAction;
            groundView.onCellLongTap.Receive += OnSecondaryAction;
            while (!clicked) {
                yield return null;
            }

            groundView.onCellLeftClick.Receive -= OnPrimaryAction;
            groundView.onCellLongTap.Receive -= OnSecondaryAction;
            // Both flags are cleared, whichever one was set.
            groundView.IsPrimaryCellInteractionBypassed = false;
            groundView.IsSecondaryCellInteractionBypassed = false;
        }

        public static IEnumerator WaitForMovementFinished(UnitView unitView, IntVector2 cellCoordinates)
        {
            // Ends only when the unit stands on the target cell and IsShowingMaster is true.
            while (unitView.unit.pos != cellCoordinates || !unitView.stateMachine.IsShowingMaster)
            {
                yield return null;
            }
        }
    }
}
