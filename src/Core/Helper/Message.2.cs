/*
 * Event channel whose Send passes one argument to the Receive handlers through Call.
 */
using Terminus.Extensions;

// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public sealed class Message<T> : IInputMessage<T>, IOutputMessage<T>
    {
        public event System.Action<T> Receive;
        public void Send(T arg) => Receive.Call(arg);
    }
}
