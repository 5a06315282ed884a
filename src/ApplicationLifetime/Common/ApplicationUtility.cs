using System;
using Terminus.Extensions;
using Terminus.UI.ModalWindows;

namespace Terminus.ApplicationLifetime.Common
{
    public static class ApplicationUtility
    {
        /// <summary>
        /// A box telling why the game must restart; confirming it runs onConfirm.
        /// </summary>
        public static MessageBoxWindow DisplayRebootMessageBox(RebootReason reason, Action onConfirm)
        {
            return MessageBox.ShowCommon(Buttons.SingleAccept, _ => onConfirm.Call(), titleLangKey: "CommonUI/OK")
                             .SetDescriptionTerm($"Reboot/{reason}");
        }
    }
}
