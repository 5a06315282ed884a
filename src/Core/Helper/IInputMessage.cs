// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public interface IInputMessage
    {
        event System.Action Receive;
    }
}
