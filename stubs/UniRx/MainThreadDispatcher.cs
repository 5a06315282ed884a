// Stand-in for UniRx: the hidden MonoBehaviour that runs UniRx's coroutines and timers on the engine's frames.
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        // Created on first use and again after the engine destroyed it (EngineHost.Reset).
        static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        internal static Coroutine Run(IEnumerator routine) => Instance.StartCoroutine(routine);

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }
}
