// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    /// <summary>
    /// Waits for one value from a message. It subscribes on construction, and the first Send sets
    /// IsReceived, stores Result and unsubscribes, so later sends go unseen.
    /// </summary>
    public sealed class MessagePromise<T> : IMessagePromise
    {
        IInputMessage<T> _message;

        public bool IsReceived { get; private set; } = false;
        public T Result { get; private set; }

        public MessagePromise(IInputMessage<T> message)
        {
            _message = message;
            _message.Receive += OnReceive;
        }

        /// <summary>
        /// Clears only the flag; Result keeps the last value.
        /// </summary>
        public void Reset()
        {
            IsReceived = false;
        }

        void OnReceive(T result)
        {
            IsReceived = true;
            Result = result;
            _message.Receive -= OnReceive;
        }
    }
}
