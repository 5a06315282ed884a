/*
 * Modal window content that shows a player's state through its PlayerView; the host show and hide
 * hooks required by IModalWindowContent do nothing.
 */
namespace Terminus.Game.Camp.UI.DeckManagement
{
    using SaveLoad;
    using Terminus.UI.ModalWindows;
    using UnityEngine;

    public sealed class UiCardLevelHighWindowContent : MonoBehaviour, IModalWindowContent
    {
        [SerializeField]
        private PlayerView _player;

        public void Show(PlayerState playerState)
        {
            _player.Show(playerState);
        }

        public void Show(ModalWindowHostBehaviour host)
        {
        }

        public void Hide(ModalWindowHostBehaviour host)
        {
        }
    }
}
