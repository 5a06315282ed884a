/*
 * Tracks one press at a time: pointer down starts a timer that LateUpdate advances each frame, and
 * once it reaches MinimalTime onLongPress fires and the state resets. Releasing the pointer or
 * starting a drag also resets, so a drag cancels the press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Terminus.Extensions
{
    /// <summary>
    /// Fires an event after the user pressed and holds a finger or button on it.
    /// </summary>
    public sealed class LongPressTrigger :
        MonoBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IBeginDragHandler
    {
        public float MinimalTime;
        /// <summary>
        /// When true, pointer-down events are always marked used, and pointer-up events only when
        /// the long press fires on release.
        /// </summary>
        public bool UseEventData = true;

        public UnityEvent onLongPress = new UnityEvent();

        private bool _isPointerDown;
        private float _elapsedTime;

        private void LateUpdate()
        {
            if(!_isPointerDown)
            {
                return;
            }

            _elapsedTime += Time.deltaTime;
            if(_elapsedTime < MinimalTime)
            {
                return;
            }

            onLongPress.Invoke();
            // Resetting right after firing stops the event from firing again on every frame while
            // still held, and leaves the later pointer-up nothing to fire.
            ResetState();
        }

        private void ResetState()
        {
            _isPointerDown = false;
            _elapsedTime = 0;
        }

        private void UseEvent(BaseEventData e)
        {
            if(UseEventData)
            {
                e.Use();
            }
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            ResetState();

            _isPointerDown = true;

            UseEvent(eventData);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            // Since LateUpdate resets as soon as the time is reached, this fires only when the
            // threshold is met without LateUpdate having fired, such as a MinimalTime of zero or
            // less with the release coming before the next LateUpdate.
            if(_isPointerDown && _elapsedTime >= MinimalTime)
            {
                onLongPress.Invoke();

                UseEvent(eventData);
            }

            ResetState();
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            ResetState();
        }
    }
}
