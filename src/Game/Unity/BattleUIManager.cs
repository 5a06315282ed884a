using UnityEngine;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// Owns the root CanvasGroup of the battle HUD.
    /// </summary>
    public sealed class BattleUIManager : MonoBehaviour
    {
        public static BattleUIManager Instance { get; private set; }

        public CanvasGroup canvasGroup;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }
    }
}
