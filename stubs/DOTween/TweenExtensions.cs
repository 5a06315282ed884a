// Stand-in for DOTween: the control calls on a tween (play, pause, kill...).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Ends the tween; with complete it first jumps to its end, firing what lies on the way.</summary>
        public static void Kill(this Tween t, bool complete = false) => t.KillTween(complete);

        public static void Complete(this Tween t)
        {
            if (!t.active || float.IsInfinity(t.FullDuration)) return;
            t.Goto(t.FullDuration);
            if (t.autoKill && !t.isSequenced) t.KillTween(false);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active) t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static void Restart(this Tween t)
        {
            if (!t.active) return;
            t.RewindTween();
            t.isPlaying = true;
        }

        public static void Rewind(this Tween t)
        {
            if (t.active) t.RewindTween();
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t.active && t.isPlaying && !t.isComplete;
    }
}
