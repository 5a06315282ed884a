using UnityEngine.Events;

namespace Terminus.Extensions
{
    public static class UnityEventExtensions
    {
        /// <summary>
        /// Makes the action the event's only listener.
        /// </summary>
        public static void SetListener(this UnityEvent unityEvent, UnityAction action)
        {
            unityEvent.RemoveAllListeners();
            unityEvent.AddListener(action);
        }
    }
}
