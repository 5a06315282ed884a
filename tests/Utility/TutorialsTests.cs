/*
 * Tests the tutorial wait helpers, plus the switch that locks battle UI input. The helpers are
 * enumerators that return true from MoveNext while still waiting and false once the battle reaches
 * the state or input they wait for.
 */
using Terminus.Core;
using Terminus.Core.Helper;
using Terminus.Game.Unity;
using Terminus.Story.Tutorials;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class TutorialsTests
	{
		private static Team NewTeam(uint id) => new Team(id, new IntVector2(1, 0), new IntVector2[0]);

		[Fact]
		public void WaitsEndWhenTheBattleReachesWhatTheyWaitFor()
		{
			EngineHost.Reset();
			var manager = Scene.Add<BattleUIManager>("battle ui");
			manager.canvasGroup = manager.gameObject.AddComponent<CanvasGroup>();
			TutorialsUtility.SetBattleUIInteractable(false);
			// The manager is found without being passed in, and its CanvasGroup loses
			// interactivity.
			Assert.False(manager.canvasGroup.interactable);

			var player = NewTeam(1);
			var enemy = NewTeam(2);
			var match = new Match(new Ground(3, 3), player, enemy);
			var turn = TutorialsUtility.WaitForNextTeamTurn(player);
			Assert.True(turn.MoveNext());
			match.activeTeam = enemy;
			Assert.True(turn.MoveNext());
			match.activeTeam = player;
			// The wait for the player's turn goes on while the enemy is active and ends once the
			// player's team is active again.
			Assert.False(turn.MoveNext());

			var unit = new Unit {pos = new IntVector2(0, 0)};
			var view = Scene.Add<UnitView>("unit");
			view.unit = unit;
			view.stateMachine.Show("walk");
			var move = TutorialsUtility.WaitForMovementFinished(view, new IntVector2(1, 2));
			unit.pos = new IntVector2(1, 2);
			Assert.True(move.MoveNext());
			view.stateMachine.ShowMaster();
			// Reaching the target cell is not enough; the wait also needs the view's state machine
			// to leave walk for its master state.
			Assert.False(move.MoveNext());
		}

		[Fact]
		public void CellWaitEndsOnlyOnTheTargetCellAndBypassesTheOtherInteraction()
		{
			EngineHost.Reset();
			var ground = Scene.Add<GroundView>("ground");
			var target = Scene.Add<GroundCellView>("cell 1 1", ground.transform);
			target.cell = new GroundCell(new IntVector2(1, 1));
			var other = Scene.Add<GroundCellView>("cell 0 1", ground.transform);
			other.cell = new GroundCell(new IntVector2(0, 1));
			var click = new PointerEventData(null);

			var wait = TutorialsUtility.WaitForCellClicked(new IntVector2(1, 1), ground);
			Assert.True(wait.MoveNext());
			// While waiting, secondary cell interaction on the ground is bypassed. A click on
			// another cell keeps the wait going, and only the target's click ends it and lifts the
			// bypass.
			Assert.True(ground.IsSecondaryCellInteractionBypassed);
			((IPointerClickHandler) other).OnPointerClick(click);
			Assert.True(wait.MoveNext());
			((IPointerClickHandler) target).OnPointerClick(click);
			Assert.False(wait.MoveNext());
			Assert.False(ground.IsSecondaryCellInteractionBypassed);

			var longTap = TutorialsUtility.WaitForCellClicked(new IntVector2(1, 1), ground, true);
			Assert.True(longTap.MoveNext());
			// The long-tap form bypasses primary interaction instead and ignores a plain click. It
			// ends only after a pointer down on the cell's LongPressTrigger and 40 frames.
			Assert.True(ground.IsPrimaryCellInteractionBypassed);
			((IPointerClickHandler) target).OnPointerClick(click);
			Assert.True(longTap.MoveNext());
			((IPointerDownHandler) target.GetComponent<Terminus.Extensions.LongPressTrigger>()).OnPointerDown(click);
			EngineHost.RunFrames(40);
			Assert.False(longTap.MoveNext());
			Assert.False(ground.IsPrimaryCellInteractionBypassed);
		}
	}
}
