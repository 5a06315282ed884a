/*
 * Builds modal windows at run time from new GameObjects. CreateHost makes the host with a Canvas
 * on the chosen sorting layer, a localized title and the answer buttons. The public methods then
 * add the content, subscribe the caller's callback to the host's Closed event and open the host.
 * ShowOk is ShowCommon with one OK button, with its message term set on the window it returns.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Terminus.UI.ModalWindows
{
    /// <summary>
    /// Modal message boxes with localized texts and the buttons to close them.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxWindow ShowOk(string term)
        {
            // With no callback, closing only destroys the window; the message term is set on the
            // returned window after it has already opened.
            return ShowCommon(Buttons.SingleAccept, null, titleLangKey: "CommonUI/OK").SetDescriptionTerm(term);
        }

        /// <summary>
        /// Opens a window holding a copy of the content prefab and returns the copy.
        /// </summary>
        public static T ShowContentPrefab<T>(T contentPrefab, string title, Buttons buttons, SortingLayer sortingLayer,
                                             Darken darken, bool closeOnDarkenClick, Action onAccept, Action onCancel)
            where T : MonoBehaviour, IModalWindowContent
        {
            var host = CreateHost(title, buttons, sortingLayer);
            // The copy is parented under the host, so it is destroyed along with the host when the
            // window closes.
            var content = UnityEngine.Object.Instantiate(contentPrefab, host.transform);
            // Activates the copy even when the prefab asset is stored inactive.
            content.gameObject.SetActive(true);
            // accepted picks onAccept, otherwise onCancel; either may be null.
            host.Closed += accepted => (accepted ? onAccept : onCancel)?.Invoke();
            host.Open(content);
            return content;
        }

        public static MessageBoxWindow ShowCommon(Buttons buttons, Action<bool> callback,
                                                  SortingLayer sortingLayer = SortingLayer.Default, string titleLangKey = null)
        {
            var host = CreateHost(titleLangKey, buttons, sortingLayer);
            // The description is a third text object, named Description and given no term yet;
            // MessageBoxWindow goes on the same object, so SetDescriptionTerm finds its Localize
            // there.
            var window = AddText(host.transform, "Description", null).gameObject.AddComponent<MessageBoxWindow>();
            // callback receives true for OK or Yes and false for No.
            host.Closed += accepted => callback?.Invoke(accepted);
            host.Open(window);
            return window;
        }

        /// <summary>
        /// A window on its sorting layer with its title and one button per answer: OK or Yes accepts, No
        /// cancels. A closed window is destroyed.
        /// </summary>
        private static ModalWindowHostBehaviour CreateHost(string titleTerm, Buttons buttons, SortingLayer sortingLayer)
        {
            // A new root object with no parent; the sorting layer name is the enum value's name,
            // e.g. SortingLayer.BattleResults gives "BattleResults".
            var host = new GameObject("ModalWindow").AddComponent<ModalWindowHostBehaviour>();
            host.gameObject.AddComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
            AddText(host.transform, "Title", titleTerm);
            // With either kind of window, the first button accepts; it reads Yes only for YesNo.
            AddButton(host.transform, buttons == Buttons.YesNo ? "CommonUI/Yes" : "CommonUI/OK", host.Accept);
            if (buttons == Buttons.YesNo)
            {
                AddButton(host.transform, "CommonUI/No", host.Cancel);
            }
            // Subscribed before any caller's handler, so it runs first; Object.Destroy waits until
            // the end of the frame, so those handlers still find the window's objects.
            host.Closed += _ => UnityEngine.Object.Destroy(host.gameObject);
            return host;
        }

        private static void AddButton(Transform parent, string term, UnityAction onClick)
        {
            // The button's GameObject is named after its term and shows that term localized; a
            // click calls Accept or Cancel on the host.
            AddText(parent, term, term).gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        }

        private static Localize AddText(Transform parent, string name, string term)
        {
            var text = new GameObject(name, typeof(TextMeshProUGUI)).AddComponent<Localize>();
            // worldPositionStays false keeps the object's local values instead of converting its
            // world position.
            text.transform.SetParent(parent, false);
            text.SetTerm(term);
            return text;
        }
    }
}
