/*
 * Turns two delegates into a pool. The inherited Provide builds an object from two arguments, and
 * Recycle hands one back through recycleAction. Both delegates are required at construction.
 */
using System;
using Terminus.Extensions;

// ReSharper disable once CheckNamespace
namespace Terminus.Utility
{
    public sealed class RelayPool<T, T1, T2> : RelayProvider<T, T1, T2>, IPool<T, T1, T2>
    {
        private readonly Action<T> _recycleAction;

        public RelayPool(Func<T1, T2, T> provideFunc, Action<T> recycleAction)
            : base(provideFunc)
        {
            if (recycleAction == null)
                throw new ArgumentNullException(nameof(recycleAction));

            _recycleAction = recycleAction;
        }

        void IPool<T, T1, T2>.Recycle(T obj)
        {
            _recycleAction.Call(obj);
        }
    }
}
