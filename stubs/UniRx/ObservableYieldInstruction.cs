// Stand-in for UniRx: a yield instruction that keeps a coroutine waiting until an observable completes or fails.
using System;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
    public class ObservableYieldInstruction<T> : CustomYieldInstruction, IObserver<T>
    {
        readonly bool reThrowOnError;
        bool done;

        public ObservableYieldInstruction(IObservable<T> source, bool reThrowOnError)
        {
            this.reThrowOnError = reThrowOnError;
            // The subscription is never kept or disposed, unlike UniRx, whose yield instruction is
            // IDisposable and can stop waiting early.
            source.Subscribe(this);
        }

        public bool HasError => Error != null;
        public Exception Error { get; private set; }
        public bool HasResult { get; private set; }
        public T Result { get; private set; }
        public bool IsDone => done;

        public override bool keepWaiting
        {
            get
            {
                if (!done) return true;
                if (reThrowOnError && HasError) ExceptionDispatchInfo.Capture(Error).Throw();
                return false;
            }
        }

        void IObserver<T>.OnNext(T value)
        {
            Result = value;
            HasResult = true;
        }

        void IObserver<T>.OnError(Exception error)
        {
            Error = error;
            done = true;
        }

        void IObserver<T>.OnCompleted() => done = true;
    }
}
