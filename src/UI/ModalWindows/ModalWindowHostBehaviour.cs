using System;
using UnityEngine;

namespace Terminus.UI.ModalWindows
{
    /// <summary>
    /// The frame of a modal window: Open shows the content; Accept or Cancel hides it, closes the
    /// window and reports whether it was accepted.
    /// </summary>
    public sealed class ModalWindowHostBehaviour : MonoBehaviour
    {
        public IModalWindowContent Content { get; private set; }

        public event Action<bool> Closed;

        public void Open(IModalWindowContent content)
        {
            Content = content;
            gameObject.SetActive(true);
            content.Show(this);
        }

        public void Accept()
        {
            Close(true);
        }

        public void Cancel()
        {
            Close(false);
        }

        private void Close(bool accepted)
        {
            var content = Content;
            if (content == null)
            {
                return;
            }
            Content = null;
            content.Hide(this);
            gameObject.SetActive(false);
            Closed?.Invoke(accepted);
        }
    }
}
