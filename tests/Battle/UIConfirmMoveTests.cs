/*
 * Builds a confirm-move control over a ground cell and checks what Show and Hide do. Show
 * activates the root, the item, the checker and, when asked, the cell's extra-cost marker; it
 * places the attach transform at the cell's position and starts a scale pulse on the checker.
 * Clicks and pointer enter and exit reach StatSelected and StatMouseOver, and Hide deactivates
 * everything and stops the pulse.
 */
using System.Collections.Generic;
using Terminus.Game.Unity;
using Terminus.Tests.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Terminus.Tests.Battle.Scene;

namespace Terminus.Tests.Battle
{
	public class UIConfirmMoveTests
	{
		[Fact]
		public void ShowsAPulsingConfirmButtonOverTheCellReportsClickAndHoverAndHideUndoesIt()
		{
			EngineHost.Reset();
			var ground = Add<GroundView>("ground");
			SceneManager.GroundView = ground;
			var cell = Add<GroundCellView>("cell", ground.transform, false);
			var marker = Go("marker", cell.transform, false);
			cell.Set("_extraCostMarker", marker).gameObject.SetActive(true);
			cell.transform.position = new Vector3(3, 4, 0);

			var root = Go("confirm", null, false);
			var attach = Add<UIAttachToTransform>("attach", root.transform);
			var item = Add<UIConfirmMoveItemView>("item", attach.transform, false);
			var button = Add<Button>("button", item.transform);
			var checker = Add<Image>("checker", item.transform, false);
			item.Set("_button", button).Set("_checker", checker);
			var confirm = root.AddComponent<UIConfirmMove>().Set("_unitConfirmMove", item);
			var sent = new List<string>();
			confirm.StatSelected += s => sent.Add("selected " + s);
			confirm.StatMouseOver += s => sent.Add("over " + s);

			confirm.Show(cell, true);
			Assert.True(root.activeSelf && item.gameObject.activeInHierarchy && checker.gameObject.activeSelf && marker.activeSelf);
			Assert.Equal(cell.transform.position, attach.transform.position);
			EngineHost.RunFrames(12);
			// Sampled at 12 and at 42 frames, the checker's scale stays between 0.71 and 0.99, so
			// it keeps pulsing rather than settling at 1.
			Assert.InRange(checker.transform.localScale.x, 0.71f, 0.99f);
			EngineHost.RunFrames(30);
			Assert.InRange(checker.transform.localScale.x, 0.71f, 0.99f);

			button.Click();
			((UnityEngine.EventSystems.IPointerEnterHandler)item).OnPointerEnter(Pointer);
			((UnityEngine.EventSystems.IPointerExitHandler)item).OnPointerExit(Pointer);
			// Enter reports the stat name confirmMove and exit reports an empty name, which gives
			// the "over " entry.
			Assert.Equal(new[] { "selected confirmMove", "over confirmMove", "over " }, sent);

			confirm.Hide();
			Assert.False(root.activeSelf || item.gameObject.activeSelf || marker.activeSelf);
			var scale = checker.transform.localScale;
			EngineHost.RunFrames(10);
			// After Hide the scale no longer changes over 10 frames, so the pulse has stopped.
			Assert.Equal(scale, checker.transform.localScale);

			// Shown again without the marker: one click, one report.
			sent.Clear();
			// Passing false leaves the extra-cost marker off; the click still reports once.
			confirm.Show(cell, false);
			Assert.False(marker.activeSelf);
			button.Click();
			Assert.Equal(new[] { "selected confirmMove" }, sent);
		}
	}
}
