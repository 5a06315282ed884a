using System;
using UnityEngine;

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

        /// <summary>
        /// Opens a window holding a copy of the content prefab and returns the copy.
        /// </summary>
        public static T ShowContentPrefab<T>(T contentPrefab, string title, Buttons buttons, SortingLayer sortingLayer,
                                             Darken darken, bool closeOnDarkenClick, Action onAccept, Action onCancel)
            where T : MonoBehaviour, IModalWindowContent
        {
            var host = new GameObject("ModalWindow").AddComponent<ModalWindowHostBehaviour>();
            var content = UnityEngine.Object.Instantiate(contentPrefab, host.transform);
            content.gameObject.SetActive(true);
            host.Closed += accepted => (accepted ? onAccept : onCancel)?.Invoke();
            host.Open(content);
            return content;
        }

        public static MessageBoxWindow ShowCommon(Buttons buttons, Action<bool> callback,
                                                  SortingLayer sortingLayer = SortingLayer.Default, string titleLangKey = null)
        {
            return new MessageBoxWindow(buttons, callback, sortingLayer, titleLangKey);
        }
    }
}
