/*
 * Attaches a long-press callback to an object, adding a LongPressTrigger if the object has none.
 */
using UnityEngine.Events;
using UnityEngine;

namespace Terminus.Extensions
{
    public static class Extensions
    {
        public static LongPressTrigger OnLongPress(this Component component, UnityAction action, float minTime = 0.5f)
        {
            return component.gameObject.OnLongPress(action, minTime);
        }

        public static LongPressTrigger OnLongPress(this GameObject gameObject, UnityAction action, float minTime = 0.5f)
        {
            var trigger = gameObject.GetOrAddComponent<LongPressTrigger>();
            // This overwrites the press time on the object's single trigger, so the most recent
            // call sets it for everyone.
            trigger.MinimalTime = minTime;

            // Clear out old predecessors
            trigger.onLongPress.RemoveAllListeners();

            // Because old listeners were removed first, repeated calls replace the callback rather
            // than stacking it.
            trigger.onLongPress.AddListener(action);

            return trigger;
        }
    }
}
