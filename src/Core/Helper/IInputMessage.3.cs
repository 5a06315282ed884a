// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public interface IInputMessage<T0, T1>
    {
        event System.Action<T0, T1> Receive;
    }
}
