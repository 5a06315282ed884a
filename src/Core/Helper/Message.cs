/*
 * Argument-free event channel: Send fires the Receive handlers through Call.
 */
using Terminus.Extensions;

// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public sealed class Message : IInputMessage, IOutputMessage
    {
        public event System.Action Receive;
        public void Send() => Receive.Call();
    }
}
