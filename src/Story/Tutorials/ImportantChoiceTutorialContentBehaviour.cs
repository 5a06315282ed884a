/*
 * Tutorial modal content whose one control is a close button that accepts the hosting modal
 * window.
 */
using Terminus.UI.ModalWindows;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Story.Tutorials
{
    public sealed class ImportantChoiceTutorialContentBehaviour : MonoBehaviour, IModalWindowContent
    {
        [SerializeField]
        private Button _closeButton;

        void IModalWindowContent.Show(ModalWindowHostBehaviour host)
        {
            gameObject.SetActive(true);

            // Clearing first stops repeated Show calls from stacking Accept handlers. Hide clears
            // them again, so the button cannot accept while hidden.
            _closeButton.onClick.RemoveAllListeners();
            _closeButton.onClick.AddListener(host.Accept);
            _closeButton.Select();
        }

        void IModalWindowContent.Hide(ModalWindowHostBehaviour host)
        {
            gameObject.SetActive(false);
            
            _closeButton.onClick.RemoveAllListeners();
        }
    }
}
