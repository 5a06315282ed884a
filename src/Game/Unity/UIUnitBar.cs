using UnityEngine;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// The bar over a unit; the player's hero has an effects root that punches when it is hit.
    /// </summary>
    public sealed class UIUnitBar : MonoBehaviour
    {
        public GameObject PlayerHeroFxRoot;
    }
}
