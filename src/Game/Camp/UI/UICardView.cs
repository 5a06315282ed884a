using UnityEngine;

namespace Terminus.Game.Camp.UI
{
    /// <summary>
    /// The face of a card: which card at which level.
    /// </summary>
    public class UICardView : MonoBehaviour
    {
        public string TechName { get; private set; }
        public int Level { get; private set; }

        public void Show(string techName, int level)
        {
            TechName = techName;
            Level = level;
        }
    }
}
