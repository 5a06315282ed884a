/*
 * Shows a card's image, localized title and level number from its technical name and level. It
 * keeps both values in properties so callers can read back which card is on display.
 */
using I2.Loc;
using Terminus.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI
{
    /// <summary>
    /// The face of a card: its image, title and level.
    /// </summary>
    public class UICardView : MonoBehaviour
    {
        [SerializeField] private Image _image = null;
        [SerializeField] private Localize _title = null;
        [SerializeField] private TextMeshProUGUI _level = null;

        /// <summary>
        /// Set before the visuals are updated, so they hold the last values passed even if an image
        /// or title lookup below fails.
        /// </summary>
        public string TechName { get; private set; }
        public int Level { get; private set; }

        public void Show(string techName, int level)
        {
            TechName = techName;
            Level = level;
            _image.ShowCardImage(techName);
            _title.ShowCardTitle(techName);
            _level.text = level.ToString();
        }
    }
}
