// Stand-in for DOTween: TweenerCore, a tweener that drives a value through a getter and a setter.
using System;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T1 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;
        // The value at eased progress t (0..1, may overshoot) between the start and end values.
        readonly Func<T1, T2, float, T1> evaluate;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
        }

        protected override void Startup() => startValue = getter();

        internal override void Apply(float from, float to) => setter(evaluate(startValue, endValue, Eased(to)));

        internal override void ResetToStart() => setter(startValue);
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
        public bool snapping;
    }

    public struct NoOptions
    {
    }
}
