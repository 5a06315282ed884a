/*
 * Tests the missions map window by building its UI hierarchy in code, assigning its private
 * serialized fields by name with Set, and then driving it through Show, Activate, button clicks
 * and message-bus sends. Create returns a Map holder with four slots, two per page, and records
 * each OnMissionSelected callback in Selected so a test can see which mission and difficulty
 * started. Game builds a small GameState with two missions and two quests, and Models turns it
 * into mission models with optional extra ones appended. Each test calls Create before Show and
 * Show before Activate, and most reset Build first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using TMPro;
using Terminus.Core.Configs;
using Terminus.Game.Camp;
using Terminus.Game.Camp.UI;
using Terminus.Game.Camp.UI.Chests;
using Terminus.Game.Camp.UI.MissionsMap;
using Terminus.Game.Camp.UI.UiQuests;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using Terminus.Tests.Backend;
using Terminus.Tests.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Terminus.Tests.Camp
{
	/// <summary>
	/// The Unity log handler and the PveMissionUnlockShown handler that tests add are removed in
	/// finally blocks, so an exception inside the try leaves no subscription behind for later
	/// tests.
	/// </summary>
	public class MissionsMapTests
	{
		/// <summary>The window with slots for missions 1-2 on page 0 and 3-4 on page 1.</summary>
		private sealed class Map
		{
			/// <summary>
			/// The component under test, on the root that Create activates only after every field
			/// is assigned.
			/// </summary>
			public UIMissionsMapWindowBehaviour Window;
			/// <summary>
			/// Page 0 and page 1 in that order; tests read their CanvasGroup alpha to see which
			/// page is showing.
			/// </summary>
			public UIMissionsMapSectionBehaviour[] Sections;
			/// <summary>
			/// Keyed by MissionId, "mission_1" to "mission_4", the same ids the mission models use.
			/// </summary>
			public readonly Dictionary<string, UIMissionsMapMissionSlotBehaviour> Slots = new Dictionary<string, UIMissionsMapMissionSlotBehaviour>();
			/// <summary>
			/// Toggle flips between the pages; Final is the button that fades in after the final
			/// unlock.
			/// </summary>
			public Button Toggle, Final;
			public UiStickerView Sticker;
			public UIMissionDescriptionContentBehaviour Description;
			/// <summary>
			/// Normal, Medium and Hard in that order, wired into the description panel.
			/// </summary>
			public Button[] Difficulties;
			public UiSuppliesView Supplies;
			public UiSuppliesPopupBehaviour Popup;
			public GameState Game;
			/// <summary>
			/// One entry per OnMissionSelected call, in call order; a test that expects nothing to
			/// start checks that the count did not grow.
			/// </summary>
			public readonly List<(string, MissionDifficulty)> Selected = new List<(string, MissionDifficulty)>();

			/// <summary>
			/// Returns null when Show put no mission view into the slot, which is how tests check
			/// that a mission is hidden.
			/// </summary>
			public UIMissionsMapMissionBehaviour View(string id) => Slots[id].GetComponentInChildren<UIMissionsMapMissionBehaviour>();
			/// <summary>
			/// A component without a CanvasGroup counts as fully visible, alpha 1.
			/// </summary>
			public float Alpha(Component c) => c.GetComponent<CanvasGroup>()?.alpha ?? 1f;
			/// <summary>
			/// Reads the count drawn by the view's stars, which during an unlock can differ from
			/// the model's total.
			/// </summary>
			public int Stars(string id) => View(id).GetComponentInChildren<UIStarsView>().Count;
		}

		private static TextMeshProUGUI Text(Component parent, string name) => Build.Add<TextMeshProUGUI>(parent, name);

		/// <summary>
		/// Builds the prototype view set as the window's _missionTemplate: a CanvasGroup so its
		/// alpha can be faded and read, three star objects, one image per frame and boss part, a
		/// button, a title, and hidden and quest roots.
		/// </summary>
		private static UIMissionsMapMissionBehaviour MissionTemplate(GameObject root)
		{
			var mission = Build.Add<UIMissionsMapMissionBehaviour>(root, "Mission");
			mission.gameObject.AddComponent<CanvasGroup>();
			var stars = Build.Add<UIStarsView>(mission, "Stars");
			// SetParent with false keeps each star's local position, and the Select hands back the
			// same object so the array holds the parented stars.
			stars.Set("_stars", Enumerable.Range(0, 3).Select(i => new GameObject("Star" + i)).Select(s => { s.transform.SetParent(stars.transform, false); return s; }).ToArray());
			foreach (var image in new[] { "_bossBackgroundImage", "_bossTemperImage", "_missionIconImage", "_commonMissionFrameImage", "_itemMissionFrameImage", "_heroMissionFrameImage", "_bossMissionFrameImage" })
				mission.Set(image, Build.Add<Image>(mission, image));
			return mission.Set("_stars", stars).Set("_button", Build.Add<Button>(mission, "Button")).Set("_titleText", Build.Add<Localize>(mission, "Title"))
				.Set("_hiddenRoot", new GameObject("Hidden")).Set("_questMissionRoot", Build.Add<Transform>(mission, "Quest").gameObject);
		}

		/// <summary>
		/// Wires the whole window while the root is inactive; Unity defers Awake and OnEnable of
		/// components on an inactive object until it is activated, so the window starts with every
		/// field already assigned.
		/// </summary>
		private static Map Create(GameState game)
		{
			var map = new Map { Game = game };
			var root = new GameObject("MissionsMap");
			root.SetActive(false);
			var window = map.Window = root.AddComponent<UIMissionsMapWindowBehaviour>();
			map.Sections = new[] { Build.Add<UIMissionsMapSectionBehaviour>(root, "Page0"), Build.Add<UIMissionsMapSectionBehaviour>(root, "Page1") };
			for (var i = 1; i <= 4; i++)
			{
				// (i - 1) / 2 puts missions 1 and 2 on page 0 and missions 3 and 4 on page 1; for
				// i = 3 it is 2 / 2 = 1.
				var slot = Build.Add<UIMissionsMapMissionSlotBehaviour>(map.Sections[(i - 1) / 2], "Slot" + i);
				slot.MissionId = "mission_" + i;
				slot.Set("_prevRoadImage", Build.Add<Image>(slot, "Prev")).Set("_nextRoadImage", Build.Add<Image>(slot, "Next")).Set("_comicsButton", Build.Add<Button>(slot, "Comics"));
				map.Slots[slot.MissionId] = slot;
			}
			map.Toggle = Build.Add<Button>(root, "Toggle");
			map.Final = Build.Add<Button>(root, "Final");
			map.Sticker = Build.Add<UiStickerView>(root, "Sticker");
			map.Sticker.Set("_valueText", Text(map.Sticker, "Value"));
			map.Supplies = Build.Add<UiSuppliesView>(root, "Supplies").Set("_amountText", Text(root.transform, "SuppliesText"));
			var description = map.Description = Build.Add<UIMissionDescriptionContentBehaviour>(root, "Description");
			map.Difficulties = new[] { Build.Add<Button>(description, "Normal"), Build.Add<Button>(description, "Medium"), Build.Add<Button>(description, "Hard") };
			// The description panel has its own supplies view and one cost text per difficulty,
			// which the difficulty test reads after a mission is clicked.
			description.Set("_suppliesView", Build.Add<UiSuppliesView>(description, "Supplies").Set("_amountText", Text(description, "SuppliesText")))
				.Set("_titleText", Build.Add<Localize>(description, "Title")).Set("_closeButton", Build.Add<Button>(description, "Close"))
				.Set("_normalButton", map.Difficulties[0]).Set("_mediumButton", map.Difficulties[1]).Set("_hardButton", map.Difficulties[2])
				.Set("_normalCostText", Text(description, "NormalCost")).Set("_mediumCostText", Text(description, "MediumCost")).Set("_hardCostText", Text(description, "HardCost"));
			map.Popup = Build.Add<UiSuppliesPopupBehaviour>(root, "SuppliesPopup");
			map.Popup.Set("_missingText", Text(map.Popup, "Missing")).Set("_closeButton", Build.Add<Button>(map.Popup, "Close"));
			// Created with no parent and inactive; after a Show that reaches the gold limit, the
			// gold-limit test expects exactly one active copy of this component, under a parent
			// holding a single button.
			var goldLimit = Build.Add<UiGoldLimitContentBehaviour>((GameObject) null, "GoldLimitPrefab");
			goldLimit.gameObject.SetActive(false);
			goldLimit.Set("_goldText", Text(goldLimit, "Gold"));
			window.Set("_missionTemplate", MissionTemplate(root)).Set("_sections", map.Sections.ToList())
				.Set("_toggleSectionsButton", map.Toggle).Set("_finalButton", map.Final).Set("_closeButton", Build.Add<Button>(root, "Close"))
				.Set("_questsButton", Build.Add<Button>(root, "Quests")).Set("_questsSticker", map.Sticker).Set("_missionDescriptionBehaviour", description)
				.Set("_suppliesView", map.Supplies).Set("_suppliesPopup", map.Popup).Set("_questOnOtherPageImage", Build.Add<Image>(root, "QuestOnOtherPage"))
				.Set("_goldLimitContent", goldLimit);
			window.OnMissionSelected = (id, difficulty) => map.Selected.Add((id, difficulty));
			root.SetActive(true);
			EngineHost.RunFrame();
			return map;
		}

		/// <summary>
		/// Supplies 10 and one completed quest give the "10/30" supplies text and the "1" quest
		/// sticker the tests expect; mission_1 holds the given stars, a normal chest and a
		/// "no_losses" medium challenge, while mission_2 holds no stars and, with mission2New, is
		/// new with UnlockedMissionStars 1.
		/// </summary>
		private static GameState Game(int mission1Stars, bool mission2New = false) => new GameState
		{
			Supplies = 10,
			Missions = new List<MissionState>
			{
				new MissionState { Id = "mission_1", NormalStars = mission1Stars, NormalChest = "chest_wood", MediumChallenges = new List<string> { "no_losses" } },
				new MissionState { Id = "mission_2", IsNew = mission2New, UnlockedMissionStars = mission2New ? 1 : 0 },
			},
			Quests = new List<QuestState> { new QuestState { Id = "q1", IsCompleted = true }, new QuestState { Id = "q2" } },
		};

		/// <summary>
		/// The two state missions come first, then the extras in the order given.
		/// </summary>
		private static MissionModel[] Models(GameState game, params MissionModel[] more) =>
			new[] { MissionModel.For("mission_1", game), MissionModel.For("mission_2", game) }.Concat(more).ToArray();

		/// <summary>
		/// A model built without state or config, with only the id and quest flag set and empty
		/// challenge arrays, for slot-lookup and visibility cases.
		/// </summary>
		private static MissionModel Extra(string id, bool quest) => new MissionModel
		{
			Id = id, IsQuestMission = quest, NormalChallenges = new MissionChallengeModel[0],
			MediumChallenges = new MissionChallengeModel[0], HardChallenges = new MissionChallengeModel[0],
		};

		[Fact]
		public void MissionModelComesFromStateConfigAndAssets()
		{
			Build.Reset();
			var game = Game(2);
			// Type, icon and costs are not in the GameState, so they come from config and assets;
			// stars, the chest and the "no_losses" challenge come from the state.
			var first = MissionModel.For("mission_1", game);
			Assert.Equal(MissionType.Common, first.MissionType);
			Assert.NotNull(first.Icon);
			Assert.Null(first.BossTemper);
			Assert.Equal(2, first.Stars.Total);
			Assert.Equal((2, 3, 5), (first.NormalCost, first.MediumCost, first.HardCost));
			Assert.Equal(new[] { "win", "no_losses" }, first.MediumChallenges.Select(c => c.Id));
			// Only "no_losses" is listed in the state's MediumChallenges, so only it counts as
			// fulfilled, while "win" from config does not.
			Assert.Equal(new[] { false, true }, first.MediumChallenges.Select(c => c.IsFulfilled));
			Assert.Equal("chest_wood", first.GetChest(MissionDifficulty.Normal));
			Assert.Equal(1, first.Comics);
			// mission_1 has no UnlockedMissionStars in its state, so the model's value is null.
			Assert.Null(first.UnlockedMissionStars);

			// This overload takes a lone MissionState; the model is a boss with a temper, and
			// UnlockedMissionStars 2 becomes a stars value with Total 2.
			var boss = MissionModel.For(new MissionState { Id = "mission_2", IsNew = true, UnlockedMissionStars = 2 });
			Assert.Equal(MissionType.Boss, boss.MissionType);
			Assert.NotNull(boss.BossTemper);
			Assert.Equal(2, boss.UnlockedMissionStars.Value.Total);

			// The views draw each model's frame and stars.
			var map = Create(game);
			map.Window.Show(Models(game), game, null, null);
			Assert.True(map.View("mission_1").Get<Image>("_commonMissionFrameImage").gameObject.activeSelf);
			Assert.False(map.View("mission_1").Get<Image>("_bossBackgroundImage").gameObject.activeSelf);
			Assert.True(map.View("mission_2").Get<Image>("_bossMissionFrameImage").gameObject.activeSelf);
			Assert.True(map.View("mission_2").Get<Image>("_bossBackgroundImage").gameObject.activeSelf);
			Assert.Equal(2, map.Stars("mission_1"));
			// The title term is "Missions/Title/" followed by the mission id.
			Assert.Equal("Missions/Title/mission_2", map.View("mission_2").Get<Localize>("_titleText").Term);
		}

		[Fact]
		public void ANewPlayerSeesTheFirstMissionOnTheFirstPage()
		{
			// GameRun gives the state a fresh player starts with and is disposed at the end of the
			// test.
			using var run = new GameRun();
			var game = run.RunStart();
			var map = Create(game);
			map.Window.Show(Models(game), game, null, null);
			map.Window.Activate();
			Assert.NotNull(map.View("mission_1"));
			Assert.Null(map.View("mission_2"));
			// Page 0 is shown at alpha 1 while page 1 sits at 0.
			Assert.Equal((1f, 0f), (map.Alpha(map.Sections[0]), map.Alpha(map.Sections[1])));
		}

		[Fact]
		public void ShowPutsMissionsInSlotsAndShowsOnlyQuestMissionsAfterTheFirstWithoutStars()
		{
			Build.Reset();
			var game = Game(1);
			var map = Create(game);
			// Show reports a model without a matching slot through Unity's log, so log messages
			// are collected here.
			var logs = new List<string>();
			Application.LogCallback log = (text, stack, type) => logs.Add(text);
			Application.logMessageReceived += log;
			try
			{
				// mission_x has no slot; mission_2 has no stars, so of the later models only the
				// quest mission mission_3 gets a view and mission_4 does not.
				map.Window.Show(Models(game, Extra("mission_x", false), Extra("mission_3", true), Extra("mission_4", false)), game, null, null);
			}
			finally
			{
				Application.logMessageReceived -= log;
			}

			Assert.Contains("Mission mission_x have no slot!", logs);
			Assert.NotNull(map.View("mission_1"));
			Assert.NotNull(map.View("mission_2"));
			Assert.NotNull(map.View("mission_3"));
			Assert.Null(map.View("mission_4"));
			Assert.True(map.View("mission_3").IsQuestMission);
			// mission_2's incoming road is drawn, while mission_3's stays at alpha 0 even though
			// its view exists.
			Assert.Equal(1f, map.Alpha(map.Slots["mission_2"].PrevRoadImage));
			Assert.Equal(0f, map.Alpha(map.Slots["mission_3"].PrevRoadImage));
			// mission_1 has Comics 1 and shows its comics button; mission_2 does not.
			Assert.True(map.Slots["mission_1"].ComicsButton.gameObject.activeSelf);
			Assert.False(map.Slots["mission_2"].ComicsButton.gameObject.activeSelf);
			// The supplies text is current over maximum: 10 from the state over 30.
			Assert.Equal("10/30", map.Supplies.Get<TextMeshProUGUI>("_amountText").text);
			Assert.True(map.Sticker.gameObject.activeSelf);
			// The sticker counts completed quests whose reward is not yet collected: only q1 here,
			// so "1".
			Assert.Equal("1", map.Sticker.Get<TextMeshProUGUI>("_valueText").text);

			// Shown again, the views are reused rather than added.
			map.Window.Show(Models(game), game, null, null);
			Assert.Single(map.Slots["mission_1"].GetComponentsInChildren<UIMissionsMapMissionBehaviour>());
		}

		[Fact]
		public void ChoosingADifficultyStartsTheMissionAsksWhenChestsAreNearlyFullOrShowsTheShortfall()
		{
			Build.Reset();
			var game = Game(1);
			var map = Create(game);
			map.Window.Show(Models(game), game, null, null);
			// Clicking a mission's button opens its description with the costs filled in; Normal
			// costs 2 for mission_1.
			map.View("mission_1").Get<Button>("_button").onClick.Invoke();
			Assert.Equal("2", map.Description.Get<TextMeshProUGUI>("_normalCostText").text);
			Assert.Equal("10/30", map.Description.SuppliesView.Get<TextMeshProUGUI>("_amountText").text);

			// With 10 supplies and no chests, Medium at cost 3 starts at once.
			map.Difficulties[1].onClick.Invoke();
			Assert.Equal(new[] { ("mission_1", MissionDifficulty.Medium) }, map.Selected);

			// Chests nearly full: the answer decides; declining opens the chests hub of the scene.
			var hub = Build.Add<UiChestsHubScreenBehaviour>((GameObject) null, "ChestsHub");
			hub.Set("_chestsText", Text(hub, "Chests"));
			// Three chests against a capacity of four, as the hub's "3/4" text later shows.
			game.Chests.AddRange(Enumerable.Range(0, 3).Select(i => new ChestState { Id = "c" + i }));
			// Camp handlers are registered only now, after the Medium selection above has gone
			// through without them.
			CampGameLogic.InitMessageHandlers();
			map.Difficulties[0].onClick.Invoke();
			Assert.Single(map.Selected);
			// Answering No leaves Selected at one entry and brings up the hub showing 3 of 4
			// chests.
			Scene.Answer("Chests/ChestsFullNotification", "CommonUI/No").onClick.Invoke();
			Assert.Equal("3/4", hub.Get<TextMeshProUGUI>("_chestsText").text);
			Assert.Single(map.Selected);
			map.Difficulties[0].onClick.Invoke();
			// Clicking Normal again and answering Yes starts it, appended as the second entry.
			Scene.Answer("Chests/ChestsFullNotification", "CommonUI/Yes").onClick.Invoke();
			Assert.Equal(("mission_1", MissionDifficulty.Normal), map.Selected[1]);

			// Too few supplies: the popup shows how many are missing, nothing starts.
			game.Chests.Clear();
			game.Supplies = 1;
			// Hard costs 5 and only 1 supply is left, so the popup shows 5 - 1 = 4 missing.
			map.Difficulties[2].onClick.Invoke();
			Assert.True(map.Popup.gameObject.activeSelf);
			Assert.Equal("4", map.Popup.Get<TextMeshProUGUI>("_missingText").text);
			Assert.Equal(2, map.Selected.Count);
		}

		[Fact]
		public void ActivatePlaysTheNewMissionTheFinalRevealOrTheSavedPage()
		{
			Build.Reset();
			// mission_1 has 2 stars and mission_2 is new with UnlockedMissionStars 1.
			var game = Game(2, mission2New: true);
			var map = Create(game);
			var shown = new List<string>();
			// Collects the ids sent on PveMissionUnlockShown while the window activates.
			Action<MissionEventArgs> onShown = e => shown.Add(e.MissionId);
			MessageBus.PveMissionUnlockShown.Receive += onShown;
			try
			{
				map.Window.Show(Models(game), game, null, null);
				// Before Activate, mission_1 shows 1 of its 2 stars; the unlock animation brings
				// it to 2.
				Assert.Equal(1, map.Stars("mission_1"));
				map.Window.Activate();
			}
			finally
			{
				MessageBus.PveMissionUnlockShown.Receive -= onShown;
			}
			Assert.Equal(new[] { "mission_2" }, shown);
			// The window's CanvasGroup stops raycasts while the unlock plays and allows them again
			// after 180 frames.
			Assert.False(map.Window.GetComponent<CanvasGroup>().blocksRaycasts);
			EngineHost.RunFrames(180);
			Assert.True(map.Window.GetComponent<CanvasGroup>().blocksRaycasts);
			Assert.Equal(2, map.Stars("mission_1"));
			// Afterwards mission_2's road and view are fully visible at normal scale.
			Assert.Equal(1f, map.Alpha(map.Slots["mission_2"].PrevRoadImage));
			Assert.Equal(1f, map.Alpha(map.View("mission_2")));
			Assert.Equal(Vector3.one, map.View("mission_2").transform.localScale);

			// The last mission reached with the final unlock: the final button grows in.
			game.Missions[1].IsNew = false;
			// With IsNew cleared and the third Show argument true, Final starts at alpha 0 and
			// reaches alpha 1 at full scale after 120 frames.
			map.Window.Show(Models(game), game, true, null);
			Assert.Equal(0f, map.Alpha(map.Final));
			map.Window.Activate();
			EngineHost.RunFrames(120);
			Assert.Equal(1f, map.Alpha(map.Final));
			Assert.Equal(Vector3.one, map.Final.transform.localScale);

			// Otherwise the saved page is shown; the toggle flips pages and saves only another page.
			game.MissionsMapPage = 1;
			map.Window.Show(Models(game), game, null, null);
			map.Window.Activate();
			Assert.Equal((0f, 1f), (map.Alpha(map.Sections[0]), map.Alpha(map.Sections[1])));
			map.Toggle.onClick.Invoke();
			Assert.Equal((1f, 0f), (map.Alpha(map.Sections[0]), map.Alpha(map.Sections[1])));
			// Page 0 is stored as null rather than 0.
			Assert.Null(game.MissionsMapPage);
			map.Toggle.onClick.Invoke();
			Assert.Equal(1, game.MissionsMapPage);
		}

		[Fact]
		public void QuestsStickerFollowsQuestMessagesWhileEnabledAndGoldLimitShowsOnce()
		{
			Build.Reset();
			var game = Game(1);
			// 1000 collected gold reaches the limit, so Show marks the notification shown and
			// opens one notice reading "1000/1000".
			game.GoldCollected = 1000;
			var map = Create(game);
			map.Window.Show(Models(game), game, null, null);
			Assert.True(game.IsGoldLimitNotificationShown);
			var notices = UnityEngine.Object.FindObjectsOfType<UiGoldLimitContentBehaviour>().Where(c => c.gameObject.activeInHierarchy).ToArray();
			Assert.Single(notices);
			Assert.Equal("1000/1000", notices[0].Get<TextMeshProUGUI>("_goldText").text);
			// The notice's parent holds a single button, and clicking it closes the notice.
			notices[0].transform.parent.GetComponentsInChildren<Button>().Single().onClick.Invoke();
			Assert.False(notices[0].gameObject.activeInHierarchy);
			// With IsGoldLimitNotificationShown already set, a second Show opens no notice.
			map.Window.Show(Models(game), game, null, null);
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UiGoldLimitContentBehaviour>(), c => c.gameObject.activeInHierarchy);

			var text = map.Sticker.Get<TextMeshProUGUI>("_valueText");
			// Completing q2 while q1's reward is still uncollected raises the sticker from 1 to 2.
			game.Quests[1].IsCompleted = true;
			UiMessageBus.QuestComplete.Send(game.Quests[1]);
			Assert.Equal("2", text.text);
			// Collecting rewards lowers the count; OpenChestFinished and QuestsNotifyShownChanged
			// also refresh it, and at 0 the sticker is hidden.
			game.Quests[0].IsRewardCollected = true;
			UiMessageBus.OpenChestFinished.Send(new ChestState());
			Assert.Equal("1", text.text);
			game.Quests[1].IsRewardCollected = true;
			UiMessageBus.QuestsNotifyShownChanged.Send();
			Assert.False(map.Sticker.gameObject.activeSelf);

			// While the window is inactive, QuestUpdated does not refresh the sticker, which stays
			// at "0" though one reward is uncollected; once active again, the same message brings
			// it to "1".
			map.Window.gameObject.SetActive(false);
			game.Quests[1].IsRewardCollected = false;
			UiMessageBus.QuestUpdated.Send(game.Quests[1]);
			Assert.Equal("0", text.text);
			map.Window.gameObject.SetActive(true);
			UiMessageBus.QuestUpdated.Send(game.Quests[1]);
			Assert.Equal("1", text.text);
		}
	}
}
