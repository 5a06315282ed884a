using System;
using System.Collections;
using UnityEngine;

namespace Terminus.Extensions
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Calls the action (if any) after the given seconds, on the behaviour's coroutines.
        /// </summary>
        public static Coroutine AfterSeconds(this MonoBehaviour behaviour, float seconds, Action action)
        {
            return behaviour.StartCoroutine(AfterSecondsRoutine(seconds, action));
        }

        private static IEnumerator AfterSecondsRoutine(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action.Call();
        }
    }
}
