using System;

namespace Terminus.UI.ModalWindows
{
    /// <summary>
    /// Modal message boxes with localized texts and the buttons to close them.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxWindow ShowOk(string term)
        {
            return ShowCommon(Buttons.SingleAccept, null, titleLangKey: "CommonUI/OK").SetDescriptionTerm(term);
        }

        public static MessageBoxWindow ShowCommon(Buttons buttons, Action<bool> callback,
                                                  SortingLayer sortingLayer = SortingLayer.Default, string titleLangKey = null)
        {
            return new MessageBoxWindow(buttons, callback, sortingLayer, titleLangKey);
        }
    }
}
