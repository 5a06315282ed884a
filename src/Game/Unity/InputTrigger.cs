/*
 * Relays the event system's pointer down, enter and exit on this object to three public delegate
 * fields; a null field makes its event do nothing, and assigning a field with = replaces the
 * callback it held before.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// Hands pointer input on this UI object to the callbacks assigned to it.
    /// </summary>
    public sealed class InputTrigger : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Only this callback also receives the event data.
        /// </summary>
        public Action<InputTrigger, PointerEventData> EventTapBegin;
        public Action<InputTrigger> EventPointerEnter;
        public Action<InputTrigger> EventPointerExit;

        public void OnPointerDown(PointerEventData eventData)
        {
            EventTapBegin?.Invoke(this, eventData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            EventPointerEnter?.Invoke(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            EventPointerExit?.Invoke(this);
        }
    }
}
