/*
 * Registers and removes callbacks on a Unity EventTrigger by event type. On reuses an existing
 * entry for that type or creates one, so listeners for one type gather in a single entry; Clear
 * drops every entry of that type along with all its listeners.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Terminus.Extensions
{
    public static class EventTriggerExtensions
    {
        #region EventTrigger

        public static void On(this EventTrigger eventTrigger, EventTriggerType eventTriggerType,
            UnityAction<BaseEventData> action)
        {
            // Find returns only the first matching entry.
            var entry = eventTrigger.triggers.Find(t => t.eventID == eventTriggerType);
            if(entry == null)
            {
                entry = new EventTrigger.Entry
                {
                    eventID = eventTriggerType
                };
                eventTrigger.triggers.Add(entry);
            }

            entry.callback.AddListener(action);
        }

        public static void Clear(this EventTrigger eventTrigger, EventTriggerType eventTriggerType)
        {
            var entries = eventTrigger.triggers;
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // entry into slot i; e.g. with types [A, A, B] and A cleared, i stays 0 twice and then
            // reaches B.
            for(int i = 0; i < entries.Count;)
            {
                if(entries[i].eventID == eventTriggerType)
                {
                    entries.RemoveAt(i);
                    continue;
                }

                i++;
            }
        }

        #endregion
    }
}
