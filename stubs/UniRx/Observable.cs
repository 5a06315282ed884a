// Stand-in for UniRx: the Observable factories and operators the game calls, handed on to System.Reactive.
using System;
using System.Collections;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    // Subscribe(), Subscribe(onNext) and the other Subscribe forms come from System.Reactive
    // (System.ObservableExtensions): as in UniRx, an OnError that reaches no handler is rethrown.
    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);

        public static IObservable<Unit> ReturnUnit() => Rx.Return(Unit.Default);

        public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error);

        /// <summary>Emits once after every source has completed; fails as soon as one fails.</summary>
        public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources) =>
            Rx.Concat(Rx.IgnoreElements(Rx.Merge(sources)), Rx.Return(Unit.Default));

        /// <summary>Ticks 0, 1, 2... each time the engine's frame time has advanced by period.</summary>
        public static IObservable<long> Interval(TimeSpan period) =>
            FromRoutine<long>((observer, cancel) => IntervalRoutine((float) period.TotalSeconds, observer, cancel));

        static IEnumerator IntervalRoutine(float period, IObserver<long> observer, BooleanDisposable cancel)
        {
            long count = 0;
            var elapsed = 0f;
            while (!cancel.IsDisposed)
            {
                yield return null;
                elapsed += Time.deltaTime;
                while (elapsed >= period && !cancel.IsDisposed)
                {
                    elapsed -= period;
                    observer.OnNext(count++);
                }
            }
        }

        internal static IObservable<T> FromRoutine<T>(Func<IObserver<T>, BooleanDisposable, IEnumerator> routine) =>
            Rx.Create<T>(observer =>
            {
                var cancel = new BooleanDisposable();
                MainThreadDispatcher.Run(routine(observer, cancel));
                return cancel;
            });

        /// <summary>Runs the coroutine on the hidden MonoBehaviour; emits Unit when it ends (or at every
        /// yield when publishEveryYield), then completes. An exception inside it becomes OnError.</summary>
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine, bool publishEveryYield = false) =>
            FromRoutine<Unit>((observer, cancel) => Wrap(coroutine, publishEveryYield, observer, cancel));

        static IEnumerator Wrap(IEnumerator coroutine, bool publishEveryYield, IObserver<Unit> observer, BooleanDisposable cancel)
        {
            while (!cancel.IsDisposed)
            {
                bool hasNext;
                try
                {
                    hasNext = coroutine.MoveNext();
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }

                if (!hasNext) break;
                if (publishEveryYield) observer.OnNext(Unit.Default);
                yield return coroutine.Current;
            }

            if (cancel.IsDisposed) yield break;
            if (!publishEveryYield) observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) =>
            Rx.SelectMany(source, selector);

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other) =>
            Rx.SelectMany(source, other);

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);

        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) =>
            Rx.Do(source, _ => { }, onError);

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);

        /// <summary>Waits (as a coroutine yield) until the source completes or fails.</summary>
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, bool throwOnError) =>
            new ObservableYieldInstruction<T>(source, throwOnError);
    }
}
