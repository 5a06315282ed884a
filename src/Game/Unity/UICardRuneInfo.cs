using UnityEngine;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// Marks a clock object as the view of one rune.
    /// </summary>
    public sealed class UICardRuneInfo : MonoBehaviour
    {
        [SerializeField] private Rune _rune;

        public Rune Rune => _rune;
    }
}
