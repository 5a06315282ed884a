// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public interface IOutputMessage<T>
    {
        void Send(T arg);
    }
}
