// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public interface IOutputMessage<T0, T1>
    {
        void Send(T0 arg0, T1 arg1);
    }
}
