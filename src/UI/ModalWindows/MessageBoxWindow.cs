using I2.Loc;
using UnityEngine;

namespace Terminus.UI.ModalWindows
{
    /// <summary>
    /// The description of a shown message box, on its localized text; the box's buttons close it.
    /// </summary>
    public sealed class MessageBoxWindow : MonoBehaviour, IModalWindowContent
    {
        public MessageBoxWindow SetDescriptionTerm(string term)
        {
            Debug.Log($"[MessageBox] {term}");
            GetComponent<Localize>().SetTerm(term);
            return this;
        }

        public void Show(ModalWindowHostBehaviour host)
        {
        }

        public void Hide(ModalWindowHostBehaviour host)
        {
        }
    }
}
