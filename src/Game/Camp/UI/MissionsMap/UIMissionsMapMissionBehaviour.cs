/*
 * Draws one mission node on the missions map from a mission model: its icon, stars, boss widgets,
 * a frame for its mission type, a localized title, a quest marker and a click handler. Show fills
 * the node and can be called again on the same node, because it overwrites every widget and clears
 * the button's listeners first. A hidden mission gets a blank icon, no stars, no boss widgets, no
 * frame and no click handler. ShowStars and ShowStarsImmediate change only the stars after Show,
 * and DOOpen plays the node's appear animation.
 */
using System;
using DG.Tweening;
using FMODUnity;
using I2.Loc;
using JetBrains.Annotations;
using Terminus;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI.MissionsMap
{
    public sealed class UIMissionsMapMissionBehaviour : MonoBehaviour
    {
        [SerializeField] private Image _bossBackgroundImage;

        [SerializeField] private Image _bossTemperImage;

        [SerializeField] private Image _missionIconImage;

        [SerializeField] private UIStarsView _stars;

        [SerializeField] private Image _commonMissionFrameImage;

        [SerializeField] private Image _itemMissionFrameImage;

        [SerializeField] private Image _heroMissionFrameImage;

        [SerializeField] private Image _bossMissionFrameImage;

        [SerializeField] private Button _button;

        [SerializeField] private Localize _titleText;

        [SerializeField] private GameObject _hiddenRoot;

        [SerializeField] private GameObject _questMissionRoot;

        public bool IsQuestMission { get; private set; }

        private Image[] _frameImages;

        /// <summary>
        /// Optional widgets (stars, hidden root, title, quest root, button) are checked before use.
        /// The icon and boss images are used without a check, so they must be assigned in the
        /// inspector.
        /// </summary>
        public void Show(MissionModel model, UnityAction onClick = null)
        {
            if (model.IsHidden)
            {
                _missionIconImage.SetSprite(null);

                if (_stars)
                {
                    _stars.SetActive(false);
                }

                HideBossWidgets();

                ShowMissionFrame(null);
            }
            else
            {
                _missionIconImage.SetSprite(model.Icon);

                if (_stars)
                {
                    _stars.SetActive(true);
                    // The stars model converts to its total, which the view takes as the star count.
                    _stars.ShowImmediate(model.Stars);
                }

                ShowBossWidgets(model);

                ShowMissionFrame(model.MissionType);
            }

            if (_hiddenRoot != null)
            {
                _hiddenRoot.SetActive(model.IsHidden);
            }

            if (_titleText != null)
            {
                // The localization term is a fixed prefix followed by the mission Id, so each
                // mission needs its own title entry under that prefix.
                _titleText.SetTerm($"Missions/Title/{model.Id}");
            }

            // Stored so callers can later ask whether this node is a quest mission without keeping
            // the model.
            IsQuestMission = model.IsQuestMission;

            if (_questMissionRoot != null)
            {
                _questMissionRoot.SetVisibleImmediate(IsQuestMission);
            }

            if (_button == null)
            {
                return;
            }

            // Clearing before adding keeps repeated Show calls on a reused node from stacking
            // handlers, and it also leaves a hidden mission with no handler.
            _button.onClick.RemoveAllListeners();

            if (onClick != null && !model.IsHidden)
            {
                _button.onClick.AddListener(onClick);
            }
        }

        /// <summary>
        /// When there is no stars view, this returns an empty sequence, so callers can still append
        /// or wait on the result.
        /// </summary>
        [CanBeNull]
        public Tween ShowStars(MissionStarsModel to)
        {
            if (_stars)
            {
                return _stars.DOStars(to);
            }

            return DOTween.Sequence();
        }

        public void ShowStarsImmediate(MissionStarsModel stars)
        {
            // The sound plays on every call, even when the node has no stars view.
            RuntimeManager.PlayOneShot("event:/ui/tac/ui_tactics_map_star");

            if (_stars)
            {
                _stars.ShowImmediate(stars);
            }
        }

        /// <summary>
        /// Starts at scale 0.3 and alpha 0, grows to 1.2 while fading in over 0.4s, then settles to
        /// 1 over 0.2s, 0.6s in all. A CanvasGroup on the same object is required.
        /// </summary>
        [ContextMenu("Open")]
        public Tween DOOpen()
        {
            var transform = this.transform;

            transform.localScale = Vector3.one * 0.3f;

            transform.ShowImmediate();

            var canvasGroup = transform.GetComponent<CanvasGroup>();

            canvasGroup.alpha = 0;

            return DOTween.Sequence()
                .Append(transform.DOScale(1.2f, 0.4f).SetEase(Ease.InQuint))
                .Join(canvasGroup.DOFade(1, 0.4f).SetEase(Ease.InQuint))
                .Append(transform.DOScale(1f, 0.2f).SetEase(Ease.OutQuint));
        }

        /// <summary>
        /// Only the Boss type shows the temper sprite and background; every other type clears them
        /// through HideBossWidgets.
        /// </summary>
        private void ShowBossWidgets(MissionModel model)
        {
            if (model.MissionType == MissionType.Boss)
            {
                _bossTemperImage.SetSprite(model.BossTemper);
                _bossBackgroundImage.SetActive(true);
            }
            else
            {
                HideBossWidgets();
            }
        }

        private void HideBossWidgets()
        {
            _bossTemperImage.SetSprite(null);
            _bossBackgroundImage.SetActive(false);
        }

        /// <summary>
        /// The frame array is built once on first use. Every frame is hidden first, and then the
        /// one matching the type is shown, so a null type leaves no frame. An unlisted type throws
        /// after the frames are already hidden.
        /// </summary>
        private void ShowMissionFrame(MissionType? missionType)
        {
            if (_frameImages == null)
            {
                _frameImages = new[]
                {
                    _commonMissionFrameImage,
                    _itemMissionFrameImage,
                    _heroMissionFrameImage,
                    _bossMissionFrameImage,
                };
            }

            _frameImages.ForEach(i => { i.SetActive(false); });

            if (!missionType.HasValue)
            {
                return;
            }

            Image image = missionType switch
            {
                MissionType.Common=> _commonMissionFrameImage,

                MissionType.Item=> _itemMissionFrameImage,

                MissionType.Hero=> _heroMissionFrameImage,

                MissionType.Boss=> _bossMissionFrameImage,

                _=> throw new ArgumentOutOfRangeException(nameof(missionType), missionType, null),

            };

            if (image != null)
            {
                image.SetActive(true);
            }
        }
    }
}
