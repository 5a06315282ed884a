/*
 * Checks a hand card from Hud.CardTemplate in the battle HUD. It covers which of its back and face
 * children is active after Show and ShowCardFace, how the focus, select and highlight overlays
 * fade as flags change and frames run, how darkening tweens and is reset by a new card, and when
 * CanUse allows the card to be played. The second test shows a different card on the same object
 * and checks that setting its flags again brings the overlays back. Each test starts from
 * EngineHost.Reset and advances time only through EngineHost.RunFrames, so every asserted alpha is
 * the value after those frame counts.
 */
using System.Linq;
using Terminus.Core;
using Terminus.Core.Helper;
using Terminus.Game.Camp.UI;
using UnityEngine;
using Xunit;
using static Terminus.Tests.Battle.Hud;
using static Terminus.Tests.Battle.Scene;

namespace Terminus.Tests.Battle
{
	public class GameHudUnitCardTests
	{
		[Fact]
		public void ShowsFaceOrBackOverlaysDarkeningAndCanUseByItsTeam()
		{
			EngineHost.Reset();
			// The ground is three by one. Team 1's only start cell is (0,0) and team 2's is (2,0),
			// so occupying (0,0) later leaves team 1 with no free start cell.
			var match = new Match(new Ground(3, 1), new Team(1, IntVector2.Right, new[] { IntVector2.Zero }),
				new Team(2, -IntVector2.Right, new[] { new IntVector2(2, 0) }));
			var card = CardTemplate(null);
			card.gameObject.SetActive(true);
			// Alpha returns 1 when there is no CanvasGroup, so reading 0 here means the card gave
			// the select overlay a group at alpha 0 while leaving it active.
			Assert.Equal((true, 0f), (Child(card, "select").activeSelf, Child(card, "select").transform.Alpha()));

			card.Show(Card("ens_warrior", CardPresetType.Unit), match.team1);
			var view = card.GetComponentInChildren<UICardView>();
			// Level 2 comes from the Card helper, which gives every test card level 2.
			Assert.Equal(("ens_warrior", 2), (view.TechName, view.Level));
			Assert.True(Child(card, "face").activeSelf && !Child(card, "back").activeSelf);
			card.ShowCardFace(false);
			Assert.True(Child(card, "back").activeSelf && !Child(card, "face").activeSelf);

			// Hover focuses; each state shows its own overlay.
			card.Trigger.OnPointerEnter(Pointer);
			card.IsSelected = true;
			card.IsHighlighted = true;
			EngineHost.RunFrames(30);
			Assert.True(card.IsFocused);
			Assert.Equal(new[] { 1f, 0f, 1f, 1f }, new[] { "focus", "unfocused", "select", "highlight" }.Select(n => Child(card, n).transform.Alpha()));
			card.Trigger.OnPointerExit(Pointer);
			card.IsSelected = false;
			EngineHost.RunFrames(30);
			Assert.Equal(new[] { 0f, 1f, 0f }, new[] { "focus", "unfocused", "select" }.Select(n => Child(card, n).transform.Alpha()));

			// Darkening tweens to 0.6 in 0.25 s and back to 0 in 0.15 s.
			card.IsDarken = true;
			var effect = card.GetComponent<UiColorEffects>();
			EngineHost.RunFrames(6);
			// After 6 frames the tween is partway, strictly between 0 and its 0.6 target; 12 more
			// frames let it settle at 0.6.
			Assert.InRange(effect.DarkenAmount, 0.01f, 0.59f);
			EngineHost.RunFrames(12);
			Assert.Equal(0.6f, effect.DarkenAmount, 3);
			card.IsDarken = false;
			EngineHost.RunFrames(10);
			Assert.Equal(0f, effect.DarkenAmount, 3);

			// A new card resets the darkening at once.
			card.IsDarken = true;
			EngineHost.RunFrames(30);
			card.Show(Card("ens_bandage", CardPresetType.Support), match.team1);
			Assert.Equal((false, 0f), (card.IsDarken, effect.DarkenAmount));
			EngineHost.RunFrames(30);
			Assert.Equal(0f, effect.DarkenAmount);

			// A unit card needs a free start cell of its team; a support card doesn't.
			card.Show(Card("ens_warrior", CardPresetType.Unit), match.team1);
			Assert.True(card.CanUse());
			// A unit on (0,0) fills team 1's single start cell, so the unit card can no longer be
			// used while the support card still can.
			match.ground.GetCell(IntVector2.Zero).unit = new Unit();
			Assert.False(card.CanUse());
			card.Show(Card("ens_bandage", CardPresetType.Support), match.team1);
			Assert.True(card.CanUse());
		}

		[Fact]
		public void AReusedCardShowsItsSelectAndFocusOverlaysAgain()
		{
			EngineHost.Reset();
			var card = CardTemplate(null);
			card.gameObject.SetActive(true);
			card.Show(Card("ens_warrior", CardPresetType.Unit), null);
			// The flags are set on the first card; after the second Show, setting them again must
			// still fade the overlays in.
			card.IsSelected = card.IsFocused = true;

			card.Show(Card("ens_bandage", CardPresetType.Support), null);
			card.IsSelected = card.IsFocused = true;
			EngineHost.RunFrames(30);
			Assert.Equal(new[] { 1f, 0f, 1f }, new[] { "focus", "unfocused", "select" }.Select(n => Child(card, n).transform.Alpha()));
		}
	}
}
