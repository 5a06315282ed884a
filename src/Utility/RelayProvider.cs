/*
 * Adapts delegates to the IProvider interfaces for zero, one and two arguments. Each constructor
 * rejects a null delegate, and Provide just calls it. Provide is implemented explicitly, so it is
 * reachable only through the interface. The two-argument form is not sealed, and RelayPool derives
 * from it.
 */
using System;

namespace Terminus.Utility
{
    public sealed class RelayProvider<T> : IProvider<T>
    {
        private readonly Func<T> _receiveFunc;

        public RelayProvider(Func<T> receiveFunc)
        {
            if (receiveFunc == null)
                throw new ArgumentNullException(nameof(receiveFunc));

            _receiveFunc = receiveFunc;
        }

        /// <summary>
        /// Calls the delegate on every request, so nothing is cached between calls.
        /// </summary>
        T IProvider<T>.Provide()
        {
            return _receiveFunc();
        }
    }

    public sealed class RelayProvider<T, T1> : IProvider<T, T1>
    {
        private readonly Func<T1, T> _provideFunc;

        public RelayProvider(Func<T1, T> provideFunc)
        {
            if (provideFunc == null)
                throw new ArgumentNullException(nameof(provideFunc));

            _provideFunc = provideFunc;
        }

        T IProvider<T, T1>.Provide(T1 arg)
        {
            return _provideFunc(arg);
        }
    }

    public class RelayProvider<T, T1, T2> : IProvider<T, T1, T2>
    {
        private readonly Func<T1, T2, T> _provideFunc;

        public RelayProvider(Func<T1, T2, T> provideFunc)
        {
            if (provideFunc == null)
                throw new ArgumentNullException(nameof(provideFunc));

            _provideFunc = provideFunc;
        }

        T IProvider<T, T1, T2>.Provide(T1 arg1, T2 arg2)
        {
            return _provideFunc(arg1, arg2);
        }
    }
}
