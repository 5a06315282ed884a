// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public interface IMessagePromise
    {
        bool IsReceived { get; }
        void Reset();
    }
}
