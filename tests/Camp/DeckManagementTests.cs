/*
 * Tests the camp deck-management UI built in code. The Card, Tooltip, Info and Screen builders
 * wire every field these behaviours read, under an inactive Root. Activate then switches the root
 * on and runs one frame, so start-up code has run before a test calls Show. State is read back
 * through Build.Get on private fields, and clicks go straight to IPointerClickHandler with an
 * event that has no event system. Screen tests either run the UiDeckManagementSandbox, which loads
 * its own game, or show a GameRun's loaded game; the later tests follow a tap from card to tooltip
 * to deck slot and check the sent messages and stored data.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using TMPro;
using Terminus.Core;
using Terminus.Game.Camp;
using Terminus.Game.Camp.UI;
using Terminus.Game.Camp.UI.Card;
using Terminus.Game.Camp.UI.DeckManagement;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using Terminus.Tests.Backend;
using Terminus.Tests.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Terminus.Tests.Camp
{
	public class DeckManagementTests
	{
		private static TextMeshProUGUI Text(Component parent, string name) => Build.Add<TextMeshProUGUI>(parent, name);

		/// <summary>
		/// A plain RectTransform child, used where a field needs only a GameObject to toggle.
		/// </summary>
		private static GameObject Child(Component parent, string name) => Build.Add<RectTransform>(parent, name).gameObject;

		/// <summary>
		/// Reads a localisation parameter, VALUE unless another name is given; it yields null when
		/// the object has no LocalizationParamsManager.
		/// </summary>
		private static string Param(Localize text, string name = "VALUE") => text.GetComponent<LocalizationParamsManager>()?.GetParameterValue(name);

		/// <summary>
		/// A deck card carrying every field its behaviour reads: rarity, type, attack kind, stats,
		/// amount switch, focus objects, overlays and frame animator. The tooltip also builds its
		/// own card with this.
		/// </summary>
		internal static UiDeckManagementCardBehavior Card(Component parent)
		{
			var card = Build.Add<UiDeckManagementCardBehavior>(parent, "Card");
			var rarity = Build.Add<UiRarityView>(card, "Rarity");
			// Only one rarity view is registered; its Common, Epic and Legendary children are what
			// the rarity asserts inspect.
			rarity.Set("_common", Child(rarity, "Common")).Set("_epic", Child(rarity, "Epic")).Set("_legendary", Child(rarity, "Legendary"));
			var type = Build.Add<UiUnitTypeView>(card, "Type");
			type.Set("_icon", Build.Add<Image>(type, "Icon")).Set("_name", Build.Add<Localize>(type, "Name"));
			var attack = Build.Add<UiUnitAttackTypeView>(card, "Attack");
			attack.Set("_melee", Child(attack, "Melee")).Set("_ranged", Child(attack, "Ranged"));
			var stats = Build.Add<UiUnitStatsView>(card, "Stats");
			stats.Set("_hpText", Text(stats, "Hp")).Set("_attackText", Text(stats, "At"));
			var amount = Build.Add<UiSwitchBehaviour>(card, "Amount");
			amount.Set("_items", new[] { Child(amount, "Off"), Child(amount, "On") }).Set("_amountText", Text(amount, "Text"));
			return card.Set("_titleText", Build.Add<Localize>(card, "Title")).Set("_portraitImage", Build.Add<Image>(card, "Portrait"))
				.Set("_levelLocalize", Build.Add<Localize>(card, "Level")).Set("_rarityViews", new List<UiRarityView> { rarity })
				.Set("_unitType", type).Set("_attackType", attack).Set("_stats", stats)
				.Set("_upgradeIconGameObject", Child(card, "UpgradeIcon")).Set("_upgradeBackgroundGameObject", Child(card, "UpgradeBack"))
				.Set("_commonBackgroundGameObject", Child(card, "CommonBack")).Set("_enableOnFocus", Child(card, "FocusOn"))
				.Set("_disableOnFocus", Child(card, "FocusOff")).Set("_white", Build.Add<CanvasGroup>(card, "White"))
				.Set("_useless", Build.Add<CanvasGroup>(card, "Useless")).Set("_levelPanel", Child(card, "LevelPanel"))
				.Set("_amountSwitch", amount).Set("_notify", Child(card, "New")).Set("_frameAnimator", Build.Add<Animator>(card, "Frame"));
		}

		/// <summary>
		/// The tooltip holds its own Card, an Info view, the experience bar, the upgrade effect and
		/// the buttons; Hud reuses Info for battle tooltips.
		/// </summary>
		internal static UiDeckManagementCardTooltipBehaviour Tooltip(Component parent)
		{
			var tooltip = Build.Add<UiDeckManagementCardTooltipBehaviour>(parent, "Tooltip");
			var info = Info(tooltip);
			var experience = Build.Add<UiCardExpirienceView>(tooltip, "Experience");
			experience.Set("_bar", Build.Add<Image>(experience, "Bar")).Set("_text", Text(experience, "Text"));
			var effect = Build.Add<UiSliderCycledEffect>(tooltip, "Effect");
			effect.Set("_slider", Build.Add<RectTransform>(effect, "Slider"));
			return tooltip.Set("_card", Card(tooltip)).Set("_cardInfo", info).Set("_upgradeButton", Build.Add<Button>(tooltip, "Upgrade"))
				.Set("_assignButton", Build.Add<Button>(tooltip, "Assign")).Set("_closeButtons", new[] { Build.Add<Button>(tooltip, "Close") })
				.Set("_upgradeEffect", effect).Set("_upgradeArrowTransform", Build.Add<RectTransform>(tooltip, "Arrow"))
				.Set("_expirience", experience).Set("_useless", Build.Add<CanvasGroup>(tooltip, "Useless"));
		}

		/// <summary>
		/// Info gets a single tag template under Tags; the tests count shown tags as the active tag
		/// views under TagsRoot.
		/// </summary>
		internal static UiCardInfoView Info(Component parent)
		{
			var info = Build.Add<UiCardInfoView>(parent, "Info");
			var tag = Build.Add<UiDeckManagementCardTooltipTagView>(Child(info, "Tags").transform, "Tag");
			tag.Set("_tagLocalize", Build.Add<Localize>(tag, "Text"));
			return info.Set("_tagTemplate", tag).Set("_speedText", Build.Add<Localize>(Child(info, "Speed").transform, "Text"))
				.Set("_rangeText", Build.Add<Localize>(Child(info, "Range").transform, "Text")).Set("_effectsText", Text(Child(info, "Effects").transform, "Text"));
		}

		/// <summary>
		/// Activates the whole hierarchy from its root and runs one frame, so the components'
		/// start-up has run before the test uses them.
		/// </summary>
		private static T Activate<T>(T component) where T : Component
		{
			component.transform.root.gameObject.SetActive(true);
			EngineHost.RunFrame();
			return component;
		}

		private static GameObject Root()
		{
			// The root starts inactive so all fields are set before any component on it wakes.
			var root = new GameObject("Root");
			root.SetActive(false);
			return root;
		}

		/// <summary>
		/// Reads a private GameObject field and reports whether it is active itself, regardless of
		/// its parents.
		/// </summary>
		private static bool Active(Component c, string field) => c.Get<GameObject>(field).activeSelf;

		/// <summary>
		/// The event is built with a null event system and sent straight to the component's click
		/// handler.
		/// </summary>
		private static void Click(Component c) => ((IPointerClickHandler) c).OnPointerClick(new PointerEventData(null));

		/// <summary>
		/// Returns every deck-card behaviour under the Transform held in the screen's named root
		/// field, in hierarchy order.
		/// </summary>
		private static UiDeckManagementCardBehavior[] Cards(UiDeckManagementSceenBehaviour screen, string root) =>
			screen.Get<Transform>(root).GetComponentsInChildren<UiDeckManagementCardBehavior>();

		private static UiDeckManagementSceenBehaviour Screen(GameObject root)
		{
			var screen = Build.Add<UiDeckManagementSceenBehaviour>(root, "Screen");
			// Three filters in the order gray, ekonia, berkana, each object named after its
			// category; the tests index them in this order.
			var filters = new[] { "gray", "ekonia", "berkana" }.Select(n =>
			{
				var f = Build.Add<UiDeckManagementFilterView>(screen, n);
				(f.AmountText, f.Toggle) = (Text(f, "Amount"), Build.Add<Toggle>(f, "Toggle"));
				return f;
			}).ToList();
			return screen.Set("_cardTemplate", Card(screen)).Set("_unitsDeckRoot", Child(screen, "UnitsDeck").transform)
				.Set("_cardsDeckRoot", Child(screen, "CardsDeck").transform).Set("_collectionRoot", Child(screen, "Collection").transform)
				.Set("_filters", filters).Set("_tooltip", Tooltip(screen));
		}

		private static UiDeckManagementSceenBehaviour Sandbox()
		{
			// The sandbox component sits on the root and loads the game itself; the test fails
			// unless the screen's Game is set within ten frames.
			var root = Root();
			root.AddComponent<UiDeckManagementSandbox>();
			var screen = Screen(root);
			root.SetActive(true);
			Assert.True(EngineHost.RunUntil(() => screen.Game != null, 10));
			return screen;
		}

		/// <summary>
		/// The screen on the loaded game, whose start has joined the camp's handlers.
		/// </summary>
		private static UiDeckManagementSceenBehaviour Loaded(GameRun run)
		{
			var screen = Activate(Screen(Root()));
			screen.Show(run.Game, needOpen: false);
			return screen;
		}

		[Fact]
		public void CardShowsStateUnitOrNameFocusesOnChangeAndReportsClicks()
		{
			Build.Reset();
			var card = Activate(Card(Root().transform));
			// A level-2 thorn with 20 experience that is new, upgradeable, useless and
			// unavailable. Each flag shows below as the upgrade icon, the New mark, the useless
			// overlay at alpha 1, and full greyscale with 0.45 darkening.
			card.Show(new CardState { Id = "thorn_1", TechnicalName = "thorn", Level = 2, Experience = 20, IsNew = true }, canUpgrade: true, isUseless: true, isAvailable: false);
			Assert.Equal("Cards/Title/thorn", card.Get<Localize>("_titleText").Term);
			Assert.Equal("2", Param(card.Get<Localize>("_levelLocalize")));
			var rarity = card.Get<List<UiRarityView>>("_rarityViews")[0];
			Assert.True(Active(rarity, "_common") && !Active(rarity, "_epic"));
			Assert.Equal("DeckManagement/Emblem/gray", card.Get<UiUnitTypeView>("_unitType").Get<Localize>("_name").Term);
			Assert.True(Active(card.Get<UiUnitAttackTypeView>("_attackType"), "_melee"));
			Assert.Equal("8", card.Get<UiUnitStatsView>("_stats").Get<TextMeshProUGUI>("_hpText").text);
			Assert.True(Active(card, "_upgradeIconGameObject") && !Active(card, "_commonBackgroundGameObject"));
			Assert.True(Active(card, "_notify"));
			Assert.Equal(1f, card.Get<CanvasGroup>("_useless").alpha);
			var effects = card.GetComponent<UiColorEffects>();
			Assert.Equal((1f, 0.45f), (effects.GreyscaleAmount, effects.DarkenAmount));
			Assert.True(card.Get<Animator>("_frameAnimator").GetCurrentAnimatorStateInfo(0).IsName("Idle"));

			// A fresh level-1 gleda unit with no flags gives a ranged attack, 5 hp, no upgrade
			// icon, cleared colour effects and the common frame state.
			card.Show(CardFactory.CreateUnitFromScratch("gleda", 1));
			Assert.True(Active(card.Get<UiUnitAttackTypeView>("_attackType"), "_ranged"));
			Assert.Equal("5", card.Get<UiUnitStatsView>("_stats").Get<TextMeshProUGUI>("_hpText").text);
			Assert.False(Active(card, "_upgradeIconGameObject"));
			Assert.Equal((0f, 0f), (effects.GreyscaleAmount, effects.DarkenAmount));
			Assert.True(card.Get<Animator>("_frameAnimator").GetCurrentAnimatorStateInfo(0).IsName("FrameCommon"));

			// By name a card has no experience, so no upgrade; supports show no stats.
			card.Show("rit", 1, new GameState { Gold = 1000 });
			Assert.True(Active(rarity, "_epic") && !Active(card, "_upgradeIconGameObject"));
			Assert.False(card.Get<UiUnitStatsView>("_stats").gameObject.activeSelf);
			// Upgrading takes the experience of the level and its gold; the last level has none.
			var thorn = new CardState { TechnicalName = "thorn", Level = 1, Experience = 10 };
			Assert.True(CampGameLogic.CanUpgrade(thorn, new GameState { Gold = 100 }));
			Assert.False(CampGameLogic.CanUpgrade(thorn, new GameState { Gold = 99 }));
			thorn.Level = 5;
			Assert.False(CampGameLogic.CanUpgrade(thorn, new GameState { Gold = 10000 }));

			var focusOn = card.Get<GameObject>("_enableOnFocus").GetComponent<CanvasGroup>();
			Assert.Equal(0f, focusOn.alpha);
			card.IsFocused = true;
			EngineHost.RunFrames(60);
			Assert.Equal(1f, focusOn.alpha);
			// Setting IsFocused again while already focused does not restart the fade, so an alpha
			// changed by hand stays at 0.5 after 60 frames.
			focusOn.alpha = 0.5f;
			card.IsFocused = true;
			EngineHost.RunFrames(60);
			Assert.Equal(0.5f, focusOn.alpha);

			var clicks = new List<UiDeckManagementCardBehavior>();
			// The click handler receives the card itself as its first argument.
			card.SetClick((c, e) => clicks.Add(c));
			((IPointerClickHandler) card).OnPointerClick(new PointerEventData(null));
			Assert.Equal(new[] { card }, clicks);
		}

		[Fact]
		public void AnUnavailableCardIsDrawnGrey()
		{
			Build.Reset();
			var card = Activate(Card(Root().transform));
			card.Show("thorn", isAvailable: false);
			// Unavailable sets the effect amount to 1 on the material of every image under the
			// card, inactive ones included; showing the card available again returns the portrait
			// to 0.
			Assert.All(card.GetComponentsInChildren<Image>(true), i => Assert.Equal(1f, i.material.GetFloat("_EffectAmount")));
			card.Show("thorn");
			Assert.Equal(0f, card.Get<Image>("_portraitImage").material.GetFloat("_EffectAmount"));
		}

		[Fact]
		public void TooltipShowsCardAndTagsRedrawsOnLanguageChangeAndClosesOnClick()
		{
			Build.Reset();
			var tooltip = Activate(Tooltip(Root().transform));
			var card = new CardState { Id = "bret_1", TechnicalName = "bret", Level = 1, Experience = 3 };
			var hidden = 0;
			tooltip.OnHide = () => hidden++;
			// Level 1 with 3 experience shows "3/5", so this level's goal is 5. With canUpgrade
			// the slider effect is enabled, and assignButtonVisible false hides Assign.
			tooltip.Show(card, canUpgrade: true, assignButtonVisible: false);
			var view = tooltip.Get<UiDeckManagementCardBehavior>("_card");
			Assert.Equal("Cards/Title/bret", view.Get<Localize>("_titleText").Term);
			Assert.Equal("3/5", tooltip.Get<UiCardExpirienceView>("_expirience").Get<TextMeshProUGUI>("_text").text);
			Assert.False(tooltip.AssignButton.gameObject.activeSelf);
			Assert.True(tooltip.Get<UiSliderCycledEffect>("_upgradeEffect").enabled);
			var tags = tooltip.TagsRoot.GetComponentsInChildren<UiDeckManagementCardTooltipTagView>().Where(t => t.gameObject.activeSelf).ToArray();
			Assert.Equal(new[] { "Unit/Tag/melee" }, tags.Select(t => t.Get<Localize>("_tagLocalize").Term));

			card.Level = 2;
			// On LanguageChanged the open tooltip redraws from the same CardState object, so the
			// level parameter follows the changed Level.
			UiMessageBus.LanguageChanged.Send();
			Assert.Equal("2", Param(view.Get<Localize>("_levelLocalize")));

			var upgrades = 0;
			tooltip.UpgradeClick = () => upgrades++;
			tooltip.UpgradeButton.onClick.Invoke();
			((IPointerClickHandler) tooltip).OnPointerClick(new PointerEventData(null));
			EngineHost.RunFrames(60);
			Assert.Equal((1, 1), (upgrades, hidden));
			Assert.Equal(0f, tooltip.GetComponent<CanvasGroup>().alpha);
			Assert.Null(tooltip.UpgradeClick);
			card.Level = 3;
			// Once closed, the tooltip no longer redraws on LanguageChanged, so the level stays at
			// 2.
			UiMessageBus.LanguageChanged.Send();
			Assert.Equal("2", Param(view.Get<Localize>("_levelLocalize")));
		}

		[Fact]
		public void CardInfoWritesUnitDescriptionStatsAndAwakenAbilitiesOrTheCardDescription()
		{
			Build.Reset();
			// English is selected so the effects text matches the English strings below.
			LocalizationManager.CurrentLanguageCode = "en";
			var info = Activate(Tooltip(Root().transform)).Get<UiCardInfoView>("_cardInfo");
			info.Show("bret", 1);
			Assert.Equal("1", Param(info.Get<Localize>("_speedText")));
			Assert.Equal("1", Param(info.Get<Localize>("_rangeText")));
			// Unit info writes the description, then each ability on its own line, ending with a
			// newline; carriage returns are stripped so the compare does not depend on line
			// endings.
			Assert.Equal("Holds the line, <color=#E0A040>tough</color>\n<color=#E0A040>Resist 1</color>\nRage: more attack when awakened\n",
				info.Get<TextMeshProUGUI>("_effectsText").text.Replace("\r", ""));

			// A support card hides the speed row, writes its description with the level, and
			// leaves no tag active.
			info.Show("flit", 3);
			Assert.False(info.SpeedRoot.gameObject.activeSelf);
			Assert.Equal("Heals a unit, level 3", info.Get<TextMeshProUGUI>("_effectsText").text);
			Assert.DoesNotContain(info.TagsRoot.GetComponentsInChildren<UiDeckManagementCardTooltipTagView>(), t => t.gameObject.activeSelf);
		}

		[Fact]
		public void ExperienceCardsFilterAndLevelHighWindowShowWhatTheyAreGiven()
		{
			Build.Reset();
			var root = Root();
			var exp = Build.Add<UiDeckExperienceCardBehaviour>(root, "Emblem");
			var points = Build.Add<UiSwitchBehaviour>(exp, "Points");
			// Both emblem cards share this points switch, whose items are Other then Same;
			// matchCategory true selects Same.
			points.Set("_items", new[] { Child(points, "Other"), Child(points, "Same") });
			exp.Set("_titleText", Build.Add<Localize>(exp, "Title")).Set("_portraitImage", Build.Add<Image>(exp, "Portrait"))
				.Set("_amountText", Build.Add<Localize>(exp, "Amount")).Set("_pointsSwitch", points).Set("_colorEffects", Build.Add<UiColorEffects>(exp, "Fx"));
			// copy has no amount text; Show(exp) copies the category, amount and greyscale from
			// the first card.
			var copy = Build.Add<UiDeckExperienceCardBehaviour>(root, "Copy");
			copy.Set("_titleText", Build.Add<Localize>(copy, "Title")).Set("_portraitImage", Build.Add<Image>(copy, "Portrait"))
				.Set("_pointsSwitch", points).Set("_colorEffects", Build.Add<UiColorEffects>(copy, "Fx"));
			var filter = Build.Add<UiDeckManagementFilterView>(root, "gell");
			filter.AmountText = Text(filter, "Amount");
			var window = Build.Add<UiCardLevelHighWindowContent>(root, "LevelHigh");
			var player = Build.Add<PlayerView>(window, "Player");
			player.Set("_nicknameText", Text(player, "Name")).Set("_levelText", Text(player, "Level"));
			window.Set("_player", player);
			Activate(exp);

			exp.Show(CardPresetCategory.gell, 1, matchCategory: true);
			Assert.Equal("DeckManagement/Emblem/gell", exp.Get<Localize>("_titleText").Term);
			Assert.NotNull(exp.Get<Image>("_portraitImage").sprite);
			Assert.Equal("Same", exp.PointsRoot.name);
			Assert.Equal("1", Param(exp.Get<Localize>("_amountText")));
			var fx = exp.Get<UiColorEffects>("_colorEffects");
			Assert.Equal(0f, fx.GreyscaleAmount);
			// Decrement from 1 returns 0 and fades the card to greyscale 1 with 0.2 darkening;
			// Increment clears the greyscale again.
			Assert.Equal(0, exp.Decrement());
			EngineHost.RunFrames(60);
			Assert.Equal((1f, 0.2f), (fx.GreyscaleAmount, fx.DarkenAmount));
			exp.Increment();
			EngineHost.RunFrames(60);
			Assert.Equal(0f, fx.GreyscaleAmount);
			copy.Show(exp);
			Assert.Equal((CardPresetCategory.gell, 0, 1f), (copy.Category, copy.Amount, copy.Get<UiColorEffects>("_colorEffects").GreyscaleAmount));
			var clicked = new List<UiDeckExperienceCardBehaviour>();
			exp.SetClick((c, e) => clicked.Add(c));
			((IPointerClickHandler) exp).OnPointerClick(new PointerEventData(null));
			Assert.Equal(new[] { exp }, clicked);

			// Setting Amount writes it into the amount text; Category matches the object's name,
			// gell, here.
			filter.Amount = 0;
			Assert.Equal(("gell", "0"), (filter.Category, filter.AmountText.text));

			window.Show(new PlayerState { Nickname = "Rook", Level = 7 });
			Assert.Equal(("Rook", "7"), (player.Get<TextMeshProUGUI>("_nicknameText").text, player.Get<TextMeshProUGUI>("_levelText").text));
		}

		[Fact]
		public void SandboxAppliesSettingsLoadsConfigsAndShowsItsCardsAndEightUnitDeck()
		{
			Build.Reset();
			// Settings JSON in player prefs selects Russian, and the sandbox applies it on start.
			PlayerPrefs.SetString("Settings", "{\"Language\":\"ru\"}");
			var screen = Sandbox();

			Assert.Equal("ru", LocalizationManager.CurrentLanguageCode);
			var deckCards = Cards(screen, "_unitsDeckRoot");
			// The sandbox's unit deck holds these eight cards in slot order, and its collection
			// also holds eight. The per-category filter counts are gray 2, ekonia 3 and berkana 3.
			Assert.Equal(new[] { "thorn_1", "gleda_1", "gleda_2", "gleda_3", "bret_1", "bret_2", "bret_3", "blance_1" }, deckCards.Select(c => c.Id));
			Assert.Equal(8, Cards(screen, "_collectionRoot").Length);
			Assert.Equal(new[] { "2", "3", "3" }, screen.Get<List<UiDeckManagementFilterView>>("_filters").Select(f => f.AmountText.text));

			// Tapping the fifth deck card, bret_1, opens the tooltip on that card.
			Click(deckCards[4]);
			Assert.Equal("Cards/Title/bret", screen.Get<UiDeckManagementCardTooltipBehaviour>("_tooltip").Get<UiDeckManagementCardBehavior>("_card").Get<Localize>("_titleText").Term);
		}

		[Fact]
		public void AssignPutsTheChosenUnitAndSupportIntoTheTappedSlotsAndTheServerStoresBothDecks()
		{
			// GameRun owns a started game with its player data and is disposed at the end. The two
			// Collect calls record every UnitAssignedToSlot and CardAssignedToSlot message sent
			// afterwards.
			using var run = new GameRun();
			var game = run.RunStart();
			game.Cards.AddRange(new[] { new CardState { Id = "flit_1", TechnicalName = "flit", Level = 1 }, new CardState { Id = "rit_1", TechnicalName = "rit", Level = 1 } });
			// flit_1 already fills the support deck's slot 0, so assigning rit_1 there replaces
			// it.
			game.CardsDeck.Add("flit_1");
			var units = GameRun.Collect(MessageBus.UnitAssignedToSlot);
			var supports = GameRun.Collect(MessageBus.CardAssignedToSlot);
			var screen = Loaded(run);
			var tooltip = screen.Get<UiDeckManagementCardTooltipBehaviour>("_tooltip");

			Click(Cards(screen, "_collectionRoot").Single(c => c.Id == "blance_1"));
			// blance_1 offers no upgrade. Assign then focuses every unit-deck card to mark the
			// slots a tap can fill, and the tap on slot 1 puts blance_1 there.
			Assert.False(tooltip.UpgradeButton.gameObject.activeSelf);
			tooltip.AssignButton.onClick.Invoke();
			Assert.All(Cards(screen, "_unitsDeckRoot"), c => Assert.True(c.IsFocused));
			Click(Cards(screen, "_unitsDeckRoot")[1]);
			Click(Cards(screen, "_collectionRoot").Single(c => c.Id == "rit_1"));
			tooltip.AssignButton.onClick.Invoke();
			Click(Cards(screen, "_cardsDeckRoot")[0]);

			// Each assignment sends exactly one message with the card id and the tapped slot
			// index.
			Assert.Equal(("blance_1", 1, "rit_1", 0), (units.Single().CardId, units.Single().SlotIndex, supports.Single().CardId, supports.Single().SlotIndex));
			Assert.Equal(new[] { "thorn_1", "blance_1", "bret_1" }, Cards(screen, "_unitsDeckRoot").Select(c => c.Id));
			Assert.Equal(new[] { "rit_1" }, Cards(screen, "_cardsDeckRoot").Select(c => c.Id));
			// Both decks are stored server-side in the same order the screen shows them.
			Assert.Equal(new[] { "thorn_1", "blance_1", "bret_1" }, run.Player.ServerData["UnitsDeck"].ToObject<string[]>());
			Assert.Equal(new[] { "rit_1" }, run.Player.ServerData["CardsDeck"].ToObject<string[]>());
		}

		[Fact]
		public void ShowingANewCardsInfoClearsItsMark()
		{
			using var run = new GameRun();
			run.RunStart();
			// bret_1 starts marked as new in the loaded game.
			var bret = Cards(Loaded(run), "_unitsDeckRoot").Single(c => c.Id == "bret_1");
			Assert.True(Active(bret, "_notify"));

			// Opening its info clears the mark on the card and in the game state, and adds bret to
			// the player's KnownCards client data.
			Click(bret);
			Assert.False(Active(bret, "_notify"));
			Assert.False(run.Game.Cards.Single(c => c.Id == "bret_1").IsNew);
			Assert.Contains("bret", run.Player.ClientData["KnownCards"].ToObject<string[]>());
		}

		[Fact]
		public void AToggledFilterShowsOnlyItsCategoryInTheCollection()
		{
			Build.Reset();
			var screen = Sandbox();
			var ekonia = screen.Get<List<UiDeckManagementFilterView>>("_filters")[1];

			// Toggling ekonia on leaves only its three cards in the collection; toggling it off
			// brings back all eight.
			Click(ekonia.Toggle);
			Assert.Equal(new[] { "ekonia", "ekonia", "ekonia" }, Cards(screen, "_collectionRoot").Select(c => c.Category.ToString()));
			Click(ekonia.Toggle);
			Assert.Equal(8, Cards(screen, "_collectionRoot").Length);
		}

		[Fact]
		public void TheTooltipOpensAgainAfterAClose()
		{
			Build.Reset();
			var screen = Sandbox();
			var tooltip = screen.Get<UiDeckManagementCardTooltipBehaviour>("_tooltip");

			// The test opens a card, closes it by tapping the tooltip, then opens another. After
			// 60 frames the group is back at alpha 1 and blocks raycasts again.
			Click(Cards(screen, "_unitsDeckRoot")[0]);
			Click(tooltip);
			EngineHost.RunFrames(60);
			var group = tooltip.GetComponent<CanvasGroup>();
			Assert.Equal(0f, group.alpha);
			Click(Cards(screen, "_unitsDeckRoot")[4]);
			EngineHost.RunFrames(60);
			Assert.Equal((1f, true), (group.alpha, group.blocksRaycasts));
		}
	}
}
