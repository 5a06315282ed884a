/*
 * Drives the missions map window. Awake builds the mission view pool, collects the slots under
 * this object, hides their roads and wires the buttons. Show puts one view per mission into its
 * matching slot, skips non-quest missions that come after the first starless one, and stores an
 * _onActivate action. Activate later runs that action, which switches to a section, fades in the
 * final button or animates a newly unlocked mission. ShowSection toggles section visibility and
 * records in the game state which page the player moved to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FMODUnity;
using JetBrains.Annotations;
using Terminus.ApplicationLifetime.Common;
using Terminus.AssetsManagement;
using Terminus.Core.Configs;
using Terminus.Extensions;
using Terminus.Game.Camp.UI.Chests;
using Terminus.Game.Camp.UI.UiQuests;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using Terminus.Game.UI;
using Terminus.UI;
using Terminus.UI.ModalWindows;
using Terminus.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Terminus.Game.Camp.UI.MissionsMap
{
	public sealed class UIMissionsMapWindowBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Views created by the latest Show; the next Show recycles them into the factory before
		/// rebuilding.
		/// </summary>
		private readonly List<UIMissionsMapMissionBehaviour> _missions = new List<UIMissionsMapMissionBehaviour>();
		private readonly List<UIMissionsMapMissionSlotBehaviour> _missionSlots = new List<UIMissionsMapMissionSlotBehaviour>();
		/// <summary>
		/// Lets the star and unlock animations find a mission's view by id; entries are overwritten
		/// on each Show.
		/// </summary>
		private readonly Dictionary<string, UIMissionsMapMissionBehaviour> _missionViewByMissionId = new Dictionary<string, UIMissionsMapMissionBehaviour>();

		[UsedImplicitly, SerializeField]
		private UIMissionsMapMissionBehaviour _missionTemplate;

		[UsedImplicitly, SerializeField]
		private List<UIMissionsMapSectionBehaviour> _sections;

		[UsedImplicitly, SerializeField]
		private Button _toggleSectionsButton;

		[UsedImplicitly, SerializeField]
		private Button _finalButton;

		[UsedImplicitly, SerializeField]
		private Button _closeButton;

		[UsedImplicitly, SerializeField]
		private Button _questsButton;

		[UsedImplicitly, SerializeField]
		private UiStickerView _questsSticker;

		[UsedImplicitly, SerializeField]
		private UIMissionDescriptionContentBehaviour _missionDescriptionBehaviour;

		[UsedImplicitly, SerializeField]
		private UiSuppliesView _suppliesView;

		[UsedImplicitly, SerializeField]
		private UiSuppliesPopupBehaviour _suppliesPopup;

		[UsedImplicitly, SerializeField]
		private Image _questOnOtherPageImage;

		[UsedImplicitly, SerializeField]
		private UiGoldLimitContentBehaviour _goldLimitContent;

		private ComponentFactory<UIMissionsMapMissionBehaviour> _missionsFactory;
		/// <summary>
		/// Index of the visible section; the toggle button flips it between 0 and 1.
		/// </summary>
		private int _activeSectionIndex;
		/// <summary>
		/// Built at the end of Show and run by Activate, so Show has to be called before Activate
		/// for the right section or animation to appear.
		/// </summary>
		private Action _onActivate;
		private GameState _game;
		/// <summary>
		/// Section holding the last reachable mission from the latest Show; ShowSection compares
		/// against it to decide whether a page choice is stored.
		/// </summary>
		private UIMissionsMapSectionBehaviour _currentSection;
		public Action<string, MissionDifficulty> OnMissionSelected;
		public Action OnClose;
		public Action OnShowFinal;
		public Action OnQuests;

		private void Awake()
		{
			_missionsFactory = new ComponentFactory<UIMissionsMapMissionBehaviour>(_missionTemplate, -1);
			_missionTemplate.SetActive(false);

			// Every section object is activated, but only the first is made visible at start.
			_sections.ForEach((s, i) =>
			{
				s
					.SetActive()
					.SetVisibleImmediate(i == 0);
			});

			_missionSlots.Clear();
			// Slots are gathered once from this object's children, and missions are matched to
			// them by MissionId.
			_missionSlots.AddRange(GetComponentsInChildren<UIMissionsMapMissionSlotBehaviour>());
			_missionSlots.ForEach(s => s.RoadsVisible = false);

			_toggleSectionsButton.onClick.AddListener(SwitchSectionButtonOnClick);
			_finalButton.onClick.AddListener(() => OnShowFinal.Call());
			_closeButton.onClick.AddListener(() => OnClose.Call());
			_questsButton.onClick.AddListener(() => OnQuests.Call());
		}

		private void SwitchSectionButtonOnClick()
		{
			// Assumes two sections: index 0 goes to 1, and any other index goes back to 0.
			var newSection = _activeSectionIndex == 0 ? 1 : 0;
			ShowSection(newSection);
		}

		public IEnumerable<IScreen> Nested
		{
			get
			{
				yield return _suppliesPopup;
			}
		}

		public void Show(MissionModel[] missions, GameState game, bool? showFinalUnlock, ScenesLoader scenesLoader)
		{
			_game = game;

			// Every slot is reset first, because a slot may get no mission in this pass and must
			// not keep roads or comics from the previous one.
			_missionSlots.ForEach(s =>
			{
				s.RoadsVisible = false;
				s.ComicsVisible = false;
			});

			// Clear
			_missionsFactory.Recycle(_missions);
			_missions.Clear();
			_suppliesView.Show(_game);
			ShowQuestsSticker(_game);

			MissionModel currentMission = null;
			var currentSection = _sections[0];

			for (var i = 0; i < missions.Length; i++)
			{
				var mission = missions[i];
				var slot = GetMissionSlot(mission);

				// A mission with no matching slot is logged and skipped, so it gets no view.
				if (slot == null)
				{
					Debug.LogError($"Mission {mission.Id} have no slot!");
					continue;
				}
				
				// Missions are walked in order until the first one with no stars. For example,
				// with A at 2 stars, B at 0, C at 0 and quest mission Q: A and B are seen, and B
				// becomes current. C is skipped. Q still gets a view, but no roads, and does not
				// change the current mission.
				var isMissionSeen = true;
				
				if (currentMission != null &&
				    currentMission.Stars.None)
				{
					isMissionSeen = false;
					
					if (!mission.IsQuestMission)
						continue;
				}

				if (isMissionSeen)
				{
					currentMission = mission;
					currentSection = slot.GetSection();
				}

				var view = _missionsFactory.Create(slot.transform);
				view.transform.localPosition = Vector3.zero;
				view.transform.localScale = Vector3.one;
				// Opening a mission swaps the window's supplies view for the description panel's
				// own, and closing the panel swaps them back.
				view.Show(mission, () =>
				{
					_suppliesView.Hide();
					_missionDescriptionBehaviour.SuppliesView.HideImmediate();
					_missionDescriptionBehaviour.SuppliesView.Show();
					_missionDescriptionBehaviour.OnClose = () =>
					{
						_suppliesView.Show();
						_missionDescriptionBehaviour.SuppliesView.Hide();
					};
					_missionDescriptionBehaviour.SuppliesView.Show(_game);
					// The difficulty callback returns true only when the mission was started at
					// once; on every other path it returns false.
					_missionDescriptionBehaviour.Show(mission, missionDifficulty =>
					{
						var missionSuppliesPrice = ConfigDataProvider.GetMissionSuppliesPrice(mission.Id, missionDifficulty);
						// If supplies cover the price, the mission starts. For example, supplies
						// 10 and price 15 show the popup with 5 missing.
						if (_game.Supplies >= missionSuppliesPrice)
						{
							if (_game.IsChestsNearLimit)
							{
								// Near the chest limit the player is asked first. Confirming
								// starts the mission, while declining opens the chests hub, if the
								// scene has one. The callback returns false because the answer
								// arrives later.
								UiMessageBus.ChestsFullNotificationRequest.Send(confirmed =>
								{
									if (confirmed)
									{
										OnMissionSelected.Call(mission.Id, missionDifficulty);
									}
									else
									{
										var missionScene = gameObject.scene;
										var chestsHub = missionScene.GetComponent<UiChestsHubScreenBehaviour>();
										if (chestsHub != null)
										{
											chestsHub.Show(_game);
										}
									}
								});
								return false;
							}
							
							OnMissionSelected.Call(mission.Id, missionDifficulty);
							return true;
						}

						_suppliesPopup.ShowMissing(_game, missionSuppliesPrice - _game.Supplies);
						return false;
					});
				});
				_missions.Add(view);
				_missionViewByMissionId[mission.Id] = view;
				slot.RoadsVisible = isMissionSeen;
				// The comics button is offered only for a mission that has at least one star and a
				// comics entry in its config.
				slot.ComicsVisible = mission.Stars.Any && mission.Comics != null;

				slot.ComicsButton.onClick.SetListener(() =>
				{
					Execute.Coroutine(ShowComicsCoroutine(mission.Comics, scenesLoader));
				});
			}

			_currentSection = currentSection;
			// The saved map page, when it picks a section, takes precedence over the current
			// mission's section, which is passed as the fallback.
			currentSection = _sections.GetValueOrDefault(game.MissionsMapPage, currentSection);

			// The final button is handled only when the last mission in the sequence is reached
			// and the caller gave a showFinalUnlock value. True animates the button in on
			// Activate, and false shows it at once.
			if (IsLastMission(currentMission) &&
			    showFinalUnlock.HasValue)
			{
				if (showFinalUnlock.Value)
				{
					_finalButton.SetVisibleImmediate(false);
					_onActivate = () =>
					{
						_finalButton.transform.localScale = Vector3.zero;
						ShowSection(currentSection);
						// Waits 0.45 s, then fades and scales the button in together over 0.5 s,
						// and finally makes it fully visible.
						DOTween.Sequence()
							.AppendInterval(0.45f)
							.Append(_finalButton.GetOrAddComponent<CanvasGroup>().DOFade(1f, 0.5f).SetEase(Ease.Linear))
							.Join(_finalButton.transform.DOScale(1f, 0.5f).SetEase(Ease.InOutCubic))
							.AppendCallback(() => _finalButton.SetVisibleImmediate());
					};
				}
				else
				{
					_finalButton.SetVisibleImmediate();
					_onActivate = () => ShowSection(currentSection);
				}
			}
			else
			{
				_finalButton.SetVisibleImmediate(false);
				if (currentMission != null &&
				    currentMission.IsNew && currentMission.UnlockedMissionStars.HasValue)
				{
					RuntimeManager.PlayOneShot("event:/ui/tac/ui_tactics_map_star");
					// The previous mission must be in missions and have a view, or First and the
					// dictionary lookup throw.
					var prevMissionId = ConfigDataProvider.GetMissionsSequenceData().GetPrevMission(currentMission.Id);
					var prevMission = missions.First(m => m.Id == prevMissionId);
					var currnetStars = prevMission.Stars.Normal;
					// Only Normal stars are used. For example, if the previous mission has 3 and
					// UnlockedMissionStars.Normal is 1, it shows 2 stars at once. DONewMission
					// later animates the unlocked stars onto it.
					var pendingStars = new MissionStarsModel((currnetStars - (currentMission.UnlockedMissionStars?.Normal)) ?? 0);
					_missionViewByMissionId[prevMissionId].ShowStarsImmediate(pendingStars);
					_onActivate = () =>
					{
						MessageBus.PveMissionUnlockShown.Send(new MissionEventArgs(currentMission.Id));
						DONewMission(currentMission.Id, currentMission.UnlockedMissionStars.Value);
					};
				}
				else
					_onActivate = () => ShowSection(currentSection);
			}

			// The gold limit box is raised here, and the flag is set on the game state.
			if (CampGameLogic.ShouldShowGoldLimitExceeded(_game))
			{
				MessageBox.ShowContentPrefab(_goldLimitContent, null, Buttons.SingleAccept,
					Terminus.UI.ModalWindows.SortingLayer.BattleResults, Darken.Solid, true, null, null).Show(_game);
				_game.IsGoldLimitNotificationShown = true;
			}
		}

		private IEnumerator ShowComicsCoroutine(int? comics, ScenesLoader loader)
		{
			// Loads the comics scene additively and hides the loader once the comics start. It
			// then polls once per frame until the comics report they are finished, unloads the
			// scene and hides the loader again.
			var sceneName = ConfigDataProvider.GetComicsSceneName(comics);
			yield return loader.LoadSceneCoroutine(sceneName,
				LoadSceneMode.Additive);

			var comicsBehaviour = SceneManager.GetSceneByName(sceneName).GetComponent<UiComicsBehaviour>();

			var finished = false;
			comicsBehaviour.Show(() => finished = true);

			loader.Hide();
			while (!finished)
			{
				yield return null;
			}

			yield return loader.UnloadSceneCoroutine(sceneName);
			loader.Hide();
		}

		private static bool IsLastMission(MissionModel mission)
		{
			// Compares against the last id of the configured sequence; a null mission gives a null
			// id.
			var lastMissionId = ConfigDataProvider.GetMissionsSequenceData().Missions.Last();
			return mission?.Id == lastMissionId;
		}

		public void Activate()
		{
			_onActivate.Call();
		}

		private UIMissionsMapMissionSlotBehaviour GetMissionSlot(string missionId)
		{
			// Returns the first slot with that mission id, or null when none matches.
			return _missionSlots.Find(s => s.MissionId == missionId);
		}

		private UIMissionsMapMissionSlotBehaviour GetMissionSlot(MissionModel mission)
		{
			return GetMissionSlot(mission.Id);
		}

		private void ShowSection(int sectionIndex)
		{
			_activeSectionIndex = sectionIndex;
			for (var index = 0; index < _sections.Count; index++)
			{
				_sections[index].SetVisibleImmediate(sectionIndex == index);
			}

			_toggleSectionsButton.transform.rotation = _activeSectionIndex == 0 ? Quaternion.identity : Quaternion.Euler(0, 0, 180);

			var activeSection = _sections[sectionIndex];

			// The "quest on other page" image fades in when any quest mission's view is not under
			// the active section's transform. DOKill stops an earlier fade, so quick toggles do
			// not stack.
			var questMissionOnOtherPage = _missions.Where(m => m.IsQuestMission).Any(m => !m.transform.IsChildOf(activeSection.transform));
			_questOnOtherPageImage.DOKill();
			_questOnOtherPageImage.DOFade(questMissionOnOtherPage ? 1 : 0, 0.2f).SetEase(Ease.OutQuint);

			// The page is stored only when it differs from the current mission's section. For
			// example, if the current mission is in section 0, switching to 1 stores 1, and
			// switching back stores null.
			_game.MissionsMapPage = _currentSection == activeSection ? (int?)null : sectionIndex;
		}

		private void ShowSection(UIMissionsMapSectionBehaviour section)
		{
			// The section must be in _sections; IndexOf would give -1, which the index lookup
			// rejects.
			var index = _sections.IndexOf(section);
			ShowSection(index);
		}

		public void ShowSection(UIMissionsMapMissionSlotBehaviour slot)
		{
			ShowSection(slot.GetSection());
		}

		/// <summary>
		/// Blocks raycasts on this window while the unlock plays. The sequence waits 0.35 s,
		/// animates the previous mission's stars, waits 0.2 s and fades in the road leaving the
		/// previous slot. It then fades in the road into the new slot while opening the mission,
		/// and re-enables raycasts at the end.
		/// </summary>
		public Tween DONewMission(string missionId, MissionStarsModel pendingStars)
		{
			var group = gameObject.GetOrAddComponent<CanvasGroup>();
			group.blocksRaycasts = false;

			var slot = GetMissionSlot(missionId);
			UIMissionsMapMissionSlotBehaviour prevSlot = null;

			var missions = ConfigDataProvider.GetMissionsSequenceData().Missions;
			var index = missions.IndexOf(missionId);

			var seq = DOTween.Sequence();
			seq.AppendInterval(0.35f);

			var isSameSection = true;

			// Only a mission with a predecessor in the sequence animates stars and the outgoing
			// road; the first mission, or an id not found, skips this.
			if (index > 0)
			{
				var prevMissionId = missions[index - 1];
				var prevMission = _missionViewByMissionId[prevMissionId];
				seq.Append(prevMission.ShowStars(pendingStars));
				seq.AppendInterval(0.2f);

				prevSlot = GetMissionSlot(prevMissionId);
				// Slots under different parents count as different sections.
				isSameSection = prevSlot.transform.parent == slot.transform.parent;

				ShowSection(prevSlot);
			}

			if (prevSlot != null && prevSlot.NextRoadImage != null)
			{
				seq.Append(DORoad(prevSlot.NextRoadImage));
			}

			if (!isSameSection)
			{
				// When the new mission's slot is under another parent, the view switches to
				// section 1 after the outgoing road.
				seq.AppendCallback(() => ShowSection(1));
			}
			
			var mission = _missionViewByMissionId[missionId];
			// With no incoming road image, the mission simply opens, without the road fade or
			// sound.
			if (slot != null && slot.PrevRoadImage != null)
			{
				RuntimeManager.PlayOneShot("event:/ui/tac/ui_tactics_map_mission");
				seq.Append(DORoad(slot.PrevRoadImage));
				seq.Join(mission.DOOpen());
			}
			else
			{
				seq.Append(mission.DOOpen());
			}

			return seq.AppendCallback(() =>
			{
				group.blocksRaycasts = true;
			});
		}

		private Tween DORoad(Image image)
		{
			var group = image.GetOrAddComponent<CanvasGroup>();
			// The road starts fully transparent and fades in over 0.8 s.
			group.alpha = 0f;
			return group.DOFade(1f, 0.8f).SetEase(Ease.InOutQuint);
		}

		public void ShowQuestsSticker(GameState game)
		{
			_questsSticker.SetValue(CampGameLogic.GetQuestsCount(game));
		}

		/// <summary>
		/// Each bus handler only recounts the quests sticker, and uses the game state stored by the
		/// latest Show.
		/// </summary>
		private void OnQuestComplete(QuestState quest)
		{
			ShowQuestsSticker(_game);
		}

		private void QuestUpdated(QuestState obj)
		{
			ShowQuestsSticker(_game);
		}

		private void OpenChestFinished(ChestState obj)
		{
			ShowQuestsSticker(_game);
		}

		private void OnQuestsNotifyShownChanged()
		{
			ShowQuestsSticker(_game);
		}

		private void OnEnable()
		{
			// These subscriptions are removed in OnDisable, so a disabled window receives no quest
			// or chest events.
			UiMessageBus.QuestComplete.Receive += OnQuestComplete;
			UiMessageBus.OpenChestFinished.Receive += OpenChestFinished;
			UiMessageBus.QuestUpdated.Receive += QuestUpdated;
			UiMessageBus.QuestsNotifyShownChanged.Receive += OnQuestsNotifyShownChanged;
		}

		private void OnDisable()
		{
			UiMessageBus.QuestComplete.Receive -= OnQuestComplete;
			UiMessageBus.OpenChestFinished.Receive -= OpenChestFinished;
			UiMessageBus.QuestUpdated.Receive -= QuestUpdated;
			UiMessageBus.QuestsNotifyShownChanged.Receive -= OnQuestsNotifyShownChanged;
		}
	}
}
