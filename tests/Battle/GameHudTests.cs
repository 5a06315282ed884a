/*
 * Exercises the battle HUD on a Hud scene: dealing cards, playing one, the start and end of a
 * round, which card or unit holds focus, selection and highlight, tooltips, tap gating, and the
 * settings and damage feedback. Each test builds a fresh Hud, most through Dealt, which deals two
 * unit cards and one support card to team 1 and runs enough frames for the deal to finish.
 * Animated effects are checked after running a fixed number of engine frames.
 */
using System.Collections.Generic;
using System.Linq;
using Terminus.Core;
using Terminus.Core.Effects;
using Terminus.Game.Messages;
using Terminus.Game.Unity;
using TMPro;
using UnityEngine;
using Xunit;
using static Terminus.Tests.Battle.Hud;
using static Terminus.Tests.Battle.Scene;

namespace Terminus.Tests.Battle
{
	public class GameHudTests
	{
		static readonly UnitCard Warrior = Card("ens_warrior", CardPresetType.Unit);
		static readonly UnitCard Archer = Card("ens_archer", CardPresetType.Unit);
		static readonly UnitCard Bandage = Card("ens_bandage", CardPresetType.Support);

		/// <summary>
		/// An immediate deal needs only 2 frames; an animated one is given 200.
		/// </summary>
		static Hud Dealt(bool immediate = true)
		{
			var h = new Hud();
			h.hud.IsCardsDispatchImmediate = immediate;
			h.hud.ShowGiven(new[] { Warrior, Archer }, new[] { Bandage }, h.match.team1);
			EngineHost.RunFrames(immediate ? 2 : 200);
			return h;
		}

		[Fact]
		public void ShowGivenDealsFlyingFlippingCardsThenReportsAndPlayingOneSlidesTheRest()
		{
			var h = new Hud();
			var events = new List<string>();
			h.hud.CardsGiven += () => events.Add("given");
			h.hud.CardApplied += () => events.Add("applied");
			h.hud.ShowGiven(new[] { Warrior, Archer }, new[] { Bandage }, h.match.team1, () => events.Add("finished"));

			// The cards fly from the templates' parent and show their backs first.
			Assert.Empty(h.Hand(h.units));
			// After 30 frames the cards are still in flight and no event has fired; the completion
			// callback then runs before CardsGiven.
			EngineHost.RunFrames(30);
			Assert.Empty(events);
			Assert.True(EngineHost.RunUntil(() => events.Count == 2, 200));
			EngineHost.RunFrame();
			Assert.Equal(new[] { "finished", "given" }, events);
			var hand = h.Hand(h.units);
			Assert.Equal(new[] { "ens_warrior", "ens_archer" }, hand.Select(c => c.TechnicalName));
			Assert.Equal(new[] { "ens_bandage" }, h.Hand(h.items).Select(c => c.TechnicalName));
			Assert.All(hand, c => Assert.True(Child(c, "face").activeSelf && !Child(c, "back").activeSelf));

			// Dealt at once when asked, for this one dispatch only.
			h.hud.IsCardsDispatchImmediate = true;
			// Both the callback and CardsGiven have already fired by the time ShowGiven returns.
			h.hud.ShowGiven(new[] { Warrior }, new UnitCard[0], h.match.team1, () => events.Add("now"));
			Assert.Equal(new[] { "now", "given" }, events.Skip(2));
			Assert.False(h.hud.IsCardsDispatchImmediate);
			h.hud.RemoveAllCards();
			EngineHost.RunFrame();
			Assert.Empty(h.Hand(h.units));

			h.hud.ShowGiven(new[] { Warrior, Archer, Warrior }, new UnitCard[0], h.match.team1);
			EngineHost.RunFrames(200);
			hand = h.Hand(h.units);
			// Places the three cards 100 apart so the slide can be traced: playing the middle
			// Archer hides it at once, runs its action once, and moves the last card into its x of
			// 100 while the first stays at 0.
			for (var i = 0; i < 3; i++) hand[i].transform.position = new Vector3(100 * i, 0, 0);
			var actions = 0;
			h.hud.ShowCardApply(Archer, () => actions++);
			Assert.Equal(0f, hand[1].Alpha());
			Assert.True(EngineHost.RunUntil(() => events.Last() == "applied", 300));
			EngineHost.RunFrames(60);
			Assert.Equal(1, actions);
			Assert.Equal(new[] { hand[0], hand[2] }, h.Hand(h.units));
			Assert.Equal(new Vector3(0, 0, 0), hand[0].transform.position);
			Assert.Equal(new Vector3(100, 0, 0), hand[2].transform.position);
		}

		[Fact]
		public void BeginRoundDarkensWhatCantBePlayedAndDoneEndsTheTurnThenEndRoundClears()
		{
			var h = Dealt();
			var ended = 0;
			h.hud.EndTurn += () => ended++;
			var selected = new List<GameHudUnitCard>();
			h.hud.UnitCardSelected += selected.Add;
			// One unit card and no support card may be used, so BeginRound darkens only the
			// support card; it also selects no unit card, sending null.
			h.match.unitCardCanUseCount = 1;
			h.match.supportCardCanUseCount = 0;
			h.hud.BeginRound();
			EngineHost.RunFrames(30);
			Assert.Equal(new GameHudUnitCard[] { null }, selected);
			Assert.All(h.Hand(h.units), c => Assert.False(c.IsDarken));
			Assert.True(h.Hand(h.items).Single().IsDarken);
			Assert.True(h.done.interactable);

			// No free start cell left: the unit cards can't be played either.
			foreach (var cell in h.match.team1.startPositions) h.match.ground.GetCell(cell).obstacle = true;
			h.hud.BeginRound();
			Assert.All(h.Hand(h.units), c => Assert.True(c.IsDarken));

			// Done ends the turn once; after OnEndRound the selection is cleared and Done no
			// longer reacts.
			h.done.Click();
			Assert.Equal(1, ended);
			var card = h.Hand(h.units)[0];
			h.hud.SetSelected(card);
			h.hud.OnEndRound();
			Assert.False(card.IsSelected);
			Assert.False(h.done.interactable);
			h.done.Click();
			Assert.Equal(1, ended);
		}

		[Fact]
		public void OneCardPerStateAndAHighlightedUnitCardShowsTheLegendUntilClosed()
		{
			var h = Dealt();
			var (a, b) = (h.Hand(h.units)[0], h.Hand(h.units)[1]);
			var support = h.Hand(h.items)[0];
			// Setting a second card takes the focus or the selection from the first, so one card
			// holds each state.
			h.hud.SetFocused(a);
			h.hud.SetFocused(b);
			h.hud.SetSelected(a);
			h.hud.SetSelected(b);
			Assert.Equal((false, true, false, true), (a.IsFocused, b.IsFocused, a.IsSelected, b.IsSelected));

			// The cells legend stays hidden for a support card and opens only for a highlighted
			// unit card.
			Assert.Equal(0f, h.legend.Alpha());
			h.hud.SetHighlighted(support);
			EngineHost.RunFrames(30);
			Assert.Equal(0f, h.legend.Alpha());
			h.hud.SetHighlighted(a);
			EngineHost.RunFrames(30);
			Assert.Equal((false, true), (support.IsHighlighted, a.IsHighlighted));
			Assert.Equal(1f, h.legend.Alpha());

			// A unit highlight takes over from the card and shows the unit's info icon, a hero gets none.
			var icon = SceneManager.GroundView.GetUnitView(h.unit).InfoIcon;
			h.hud.SetHighlighted(h.unit);
			EngineHost.RunFrames(30);
			Assert.False(a.IsHighlighted);
			Assert.Equal((0f, 1f), (h.legend.Alpha(), icon.transform.Alpha()));

			// Highlighting a card hides the unit's icon again; once closed with its button, the
			// legend stays closed for later highlights.
			h.hud.SetHighlighted(b);
			EngineHost.RunFrames(30);
			Assert.Equal(0f, icon.transform.Alpha());
			h.legendClose.Click();
			EngineHost.RunFrames(30);
			Assert.Equal(0f, h.legend.Alpha());
			Assert.True(h.hud.CellsLegendIsClosed);
			h.hud.SetHighlighted(a);
			EngineHost.RunFrames(30);
			Assert.Equal(0f, h.legend.Alpha());

			// A ground click drops the highlight and the selection but keeps the focus.
			h.hud.OnGroundClick();
			Assert.False(a.IsHighlighted || b.IsSelected);
			Assert.True(b.IsFocused);
		}

		[Fact]
		public void ShowTooltipPicksTopOrBottomByTheUnitsPlaceAndOnlyOneIsOpen()
		{
			var h = Dealt();
			// The player's hero opens the top tooltip and the enemy hero the bottom one, closing
			// the first; for cards the bool picks the top when true.
			h.hud.ShowTooltip(h.hero);
			EngineHost.RunFrames(30);
			Assert.Same(h.top, h.hud.Tooltip);
			Assert.Same(h.hero, h.top.Unit);
			Assert.True(h.top.gameObject.Visible());

			h.hud.ShowTooltip(h.enemyHero);
			EngineHost.RunFrames(30);
			Assert.Same(h.bottom, h.hud.Tooltip);
			Assert.False(h.top.gameObject.Visible());
			Assert.True(h.bottom.gameObject.Visible());

			h.hud.ShowTooltip(Bandage, false);
			Assert.Same(Bandage, h.bottom.Card);
			h.hud.ShowTooltip(Warrior, true);
			Assert.Same(h.top, h.hud.Tooltip);

			// The tooltip's own close button closes it.
			Child(h.top, "close").GetComponent<UnityEngine.UI.Button>().Click();
			EngineHost.RunFrames(30);
			Assert.False(h.hud.IsShowingTooltip);
			Assert.False(h.top.gameObject.activeSelf);
		}

		[Fact]
		public void ADealtCardShowsItsTitleAndLevel()
		{
			var h = Dealt();
			var card = h.Hand(h.units)[0];
			// The title reads "Ens Warrior" and the level reads 2.
			Assert.Equal(("Ens Warrior", "2"), (Child(card, "title").GetComponent<TextMeshProUGUI>().text, Child(card, "level").GetComponent<TextMeshProUGUI>().text));
		}

		[Fact]
		public void TheTooltipShowsTheUnitsDescriptionAndStats()
		{
			var h = Dealt();
			h.unit.visual = "bret";
			h.unit.stat[Stat.ToStat("resist")].value = 1;
			h.hud.ShowTooltip(h.unit);
			// Resist 1 adds its coloured line after the description; carriage returns are removed
			// so the check holds on any line ending.
			Assert.Equal("Holds the line, <color=#E0A040>tough</color>\n<color=#E0A040>Resist 1</color>\n",
				Child(h.top, "Effects").GetComponentInChildren<TextMeshProUGUI>().text.Replace("\r", ""));
		}

		[Fact]
		public void DisableEnableAndSetClickableGateTaps()
		{
			var h = Dealt();
			var taps = new List<string>();
			h.hud.UnitCardSelected += c => taps.Add(c.TechnicalName);
			h.hud.SupportCardSelected += c => taps.Add(c.TechnicalName);
			void TapAll() => h.Hand(h.units).Concat(h.Hand(h.items)).ToList().ForEach(c => c.Trigger.OnPointerDown(Pointer));

			// DisableCards blocks every tap, SetClickable then lets only the archer through, and
			// EnableCards restores all cards in hand order, units before the support card.
			h.hud.DisableCards();
			TapAll();
			Assert.Empty(taps);
			h.hud.SetClickable(h.hud.GetUnitCardView("ens_archer"));
			TapAll();
			Assert.Equal(new[] { "ens_archer" }, taps);
			h.hud.EnableCards();
			TapAll();
			Assert.Equal(new[] { "ens_archer", "ens_warrior", "ens_archer", "ens_bandage" }, taps);
		}

		[Fact]
		public void SettingsButtonSendsSettingsAndAHitOnThePlayersHeroFlashesRed()
		{
			var h = Dealt();
			var settings = 0;
			System.Action count = () => settings++;
			// Settings is a shared bus, so the handler is removed at the end of the test.
			UiMessageBus.Settings.Receive += count;
			h.settings.Click();
			Assert.Equal(1, settings);

			// Damage to the enemy hero and a heal on the player's hero don't flash; only the -3
			// change to the player's hero shows the red overlay at full alpha, gone after 30
			// frames.
			UiMessageBus.UnitStatChange.Send(new ModificationParam(h.enemyHero, 1, -3, h.hero, -3, "damage"), -3);
			UiMessageBus.UnitStatChange.Send(new ModificationParam(h.hero, 1, 2, h.hero, 2, "heal"), 2);
			Assert.False(h.red.gameObject.activeSelf);
			UiMessageBus.UnitStatChange.Send(new ModificationParam(h.hero, 1, -3, h.enemyHero, -3, "damage"), -3);
			Assert.True(h.red.gameObject.activeSelf);
			Assert.Equal(1f, h.red.Alpha());
			EngineHost.RunFrames(30);
			Assert.False(h.red.gameObject.activeSelf);

			// Once disabled, the HUD neither listens nor sends.
			h.hud.gameObject.SetActive(false);
			UiMessageBus.UnitStatChange.Send(new ModificationParam(h.hero, 1, -3, h.enemyHero, -3, "damage"), -3);
			Assert.False(h.red.gameObject.activeSelf);
			UiMessageBus.Settings.Receive -= count;
		}
	}
}
