// Stand-in for DOTween: the DOTween entry points and the hidden MonoBehaviour that advances every tween each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the playing tweens (not nested ones) whose target or id is the given object.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var count = 0;
            foreach (var tween in DOTweenComponent.Tweens.ToArray())
            {
                if (!Equals(tween.target, targetOrId) && !Equals(tween.id, targetOrId)) continue;
                tween.KillTween(complete);
                count++;
            }
            return count;
        }
    }
}

namespace DG.Tweening.Core
{
    public sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        internal static readonly List<Tween> Tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            // Created on first use and again after the engine destroyed it (EngineHost.Reset), which ends earlier tweens.
            if (instance == null)
            {
                Tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            Tweens.Add(tween);
        }

        internal static void Remove(Tween tween) => Tweens.Remove(tween);

        void Update()
        {
            foreach (var tween in Tweens.ToArray())
            {
                if (!tween.active || !tween.isPlaying || tween.isComplete) continue;
                // Safe mode: a tween whose target was destroyed, or that fails, is killed.
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tween.KillTween(false);
                    continue;
                }

                try
                {
                    tween.Advance(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween failed and was killed: " + e);
                    tween.KillTween(false);
                    continue;
                }

                if (tween.isComplete && tween.autoKill) tween.KillTween(false);
            }
        }

        void OnDestroy()
        {
            if (instance != this) return;
            instance = null;
            Tweens.Clear();
        }
    }
}
