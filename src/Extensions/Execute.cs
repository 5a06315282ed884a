using System.Collections;
using UnityEngine;

namespace Terminus.Extensions
{
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on an object kept across
    /// scenes.
    /// </summary>
    public static class Execute
    {
        private sealed class Runner : MonoBehaviour
        {
        }

        private static Runner _runner;

        public static Coroutine Coroutine(IEnumerator routine)
        {
            if (_runner == null)
            {
                var gameObject = new GameObject(nameof(Execute));
                Object.DontDestroyOnLoad(gameObject);
                _runner = gameObject.AddComponent<Runner>();
            }
            return _runner.StartCoroutine(routine);
        }
    }
}
