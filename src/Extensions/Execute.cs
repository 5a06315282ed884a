using System;
using System.Collections;
using UnityEngine;

namespace Terminus.Extensions
{
    /// <summary>
    /// Runs coroutines and deferred actions on a hidden host object that lives across scenes.
    /// </summary>
    public static class Execute
    {
        private sealed class Host : MonoBehaviour { }

        private static Host _host;

        private static Host Runner
        {
            get
            {
                if (_host == null)
                {
                    var go = new GameObject("Execute");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _host = go.AddComponent<Host>();
                }
                return _host;
            }
        }

        public static Coroutine Coroutine(IEnumerator routine)
        {
            return Runner.StartCoroutine(routine);
        }

        /// <summary>
        /// Calls the action at the end of the current frame.
        /// </summary>
        public static void OnEndOfFrame(Action action)
        {
            Coroutine(EndOfFrame(action));
        }

        private static IEnumerator EndOfFrame(Action action)
        {
            yield return new WaitForEndOfFrame();
            action.Call();
        }
    }
}
