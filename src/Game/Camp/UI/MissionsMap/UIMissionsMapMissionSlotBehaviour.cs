/*
 * Marks one mission's place on the map: the mission id it stands for, the road images to the
 * previous and next slots, and an optional comics button. The setters turn these parts on or off
 * and skip any image or button that is not assigned. GetSection searches upward through the
 * hierarchy for the enclosing section.
 */
using JetBrains.Annotations;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI.MissionsMap
{
    public sealed class UIMissionsMapMissionSlotBehaviour : MonoBehaviour
    {
        public string MissionId;

        [SerializeField] private Image _prevRoadImage;
        [SerializeField] private Image _nextRoadImage;

        [SerializeField] private Button _comicsButton;

        public bool RoadsVisible
        {
            set
            {
                if (_prevRoadImage != null)
                {
                    _prevRoadImage.SetVisibleImmediate(value);
                }

                if (_nextRoadImage != null)
                {
                    _nextRoadImage.SetVisibleImmediate(value);
                }
            }
        }

        public bool ComicsVisible
        {
            set
            {
                if (_comicsButton == null)
                {
                    return;
                }

                _comicsButton.SetActive(value);
            }
        }

        public Image PrevRoadImage => _prevRoadImage;

        public Image NextRoadImage => _nextRoadImage;

        public Button ComicsButton => _comicsButton;

        /// <summary>
        /// GetComponentInParent checks this object and then its ancestors, and returns null if
        /// there is no section.
        /// </summary>
        public UIMissionsMapSectionBehaviour GetSection()
        {
            return GetComponentInParent<UIMissionsMapSectionBehaviour>();
        }
    }
}
