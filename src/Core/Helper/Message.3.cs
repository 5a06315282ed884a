/*
 * Two-argument form of the event channel: Send hands both arguments to the Receive handlers
 * through Call.
 */
using Terminus.Extensions;

// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public sealed class Message<T0, T1> : IInputMessage<T0, T1>, IOutputMessage<T0, T1>
    {
        public event System.Action<T0, T1> Receive;
        public void Send(T0 arg0, T1 arg1) => Receive.Call(arg0, arg1);
    }
}
