// Stand-in for DOTween: the chained settings of tweens and the building of sequences.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// DOTween's setters return a null or inactive tween unchanged, but these setters have no
        /// such check. A null tween throws NullReferenceException here, and a killed tween still
        /// takes the new setting.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// <summary>-1 loops forever (once when nested in a sequence).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>True runs the tween on unscaled frame time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.duration, t, null);

        /// <summary>Starts with the tween last appended, joined or inserted.</summary>
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.lastTweenInsertTime, t, null);

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t, null);

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastTweenInsertTime = s.duration;
            s.duration += interval;
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval) => s.Prepend(interval);

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(s.duration, null, callback);

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s.Add(atPosition, null, callback);
    }
}
