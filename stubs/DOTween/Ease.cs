// Stand-in for DOTween: the ease types and their curves, and the loop types.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        /// <summary>
        /// This stub has no Flash, InFlash, OutFlash or InOutFlash, which DOTween's Ease enum
        /// includes.
        /// </summary>
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType
    {
        Restart,
        /// <summary>
        /// DOTween's LoopType also has Incremental; this stub lacks it.
        /// </summary>
        Yoyo
    }

    internal static class EaseManager
    {
        /// <summary>Eased progress for t in [0, 1]; every family is an In curve, mirrored for Out and InOut.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            var family = (ease - Ease.InSine) / 3;
            switch ((ease - Ease.InSine) % 3)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float) Math.Cos(t * Math.PI / 2);
                case 1: case 2: case 3: case 4: return (float) Math.Pow(t, family + 1);
                case 5: return t <= 0 ? 0 : (float) Math.Pow(2, 10 * t - 10);
                case 6: return 1 - (float) Math.Sqrt(Math.Max(0, 1 - t * t));
                case 7:
                    return t <= 0 || t >= 1 ? t : -(float) (Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * 2 * Math.PI / 3));
                // Back uses a fixed overshoot of 1.70158 here, where DOTween takes the overshoot
                // from the tween's settings.
                case 8: return 2.70158f * t * t * t - 1.70158f * t * t;
                default: return 1 - OutBounce(1 - t);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
