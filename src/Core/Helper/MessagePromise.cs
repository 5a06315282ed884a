/*
 * Argument-free counterpart of MessagePromise<T>. It subscribes on construction, sets IsReceived
 * on the first Send, then unsubscribes, so later sends leave the flag untouched.
 */
namespace Terminus.Core.Helper
{
    public sealed class MessagePromise : IMessagePromise
    {
        IInputMessage _message;

        public bool IsReceived { get; private set; } = false;

        public MessagePromise(IInputMessage message)
        {
            _message = message;
            _message.Receive += OnReceive;
        }

        public void Reset()
        {
            IsReceived = false;
        }

        void OnReceive()
        {
            IsReceived = true;
            _message.Receive -= OnReceive;
        }
    }
}
