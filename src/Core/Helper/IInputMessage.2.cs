// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public interface IInputMessage<T>
    {
        event System.Action<T> Receive;
    }
}
