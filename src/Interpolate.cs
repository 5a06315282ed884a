using System;

/// <summary>
/// Easing functions over a start value and a stop value.
/// </summary>
public static class Interpolate
{
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInQuart,
        EaseOutQuart,
        EaseInOutQuart,
        EaseInQuint,
        EaseOutQuint,
        EaseInOutQuint,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutExpo,
        EaseInCirc,
        EaseOutCirc,
        EaseInOutCirc,
    }

    /// <summary>
    /// The value between start and stop after elapsed of duration; elapsed is clamped to [0, duration].
    /// </summary>
    public delegate float EaseFunction(float start, float stop, float elapsed, float duration);

    public static EaseFunction EaseStartStop(EaseType type)
    {
        return (start, stop, elapsed, duration) =>
        {
            var t = duration > 0f ? Math.Max(0f, Math.Min(1f, elapsed / duration)) : 1f;
            return start + (stop - start) * Ease(type, t);
        };
    }

    /// <summary>
    /// The eased fraction for t in [0, 1].
    /// </summary>
    public static float Ease(EaseType type, float t)
    {
        if (type == EaseType.Linear)
        {
            return t;
        }
        var kind = ((int) type - 1) % 3; // 0 in, 1 out, 2 in-out
        var family = ((int) type - 1) / 3; // quad, cubic, quart, quint, sine, expo, circ
        if (kind == 1)
        {
            return 1f - In(family, 1f - t);
        }
        if (kind == 2)
        {
            return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
        }
        return In(family, t);
    }

    private static float In(int family, float t)
    {
        switch (family)
        {
            case 4:
                return 1f - (float) Math.Cos(t * Math.PI / 2);
            case 5:
                return t <= 0f ? 0f : (float) Math.Pow(2, 10 * t - 10);
            case 6:
                return 1f - (float) Math.Sqrt(1 - t * t);
            default:
                return (float) Math.Pow(t, family + 2);
        }
    }
}
