// ReSharper disable once CheckNamespace

namespace Terminus.Core.Helper
{
    public interface IOutputMessage
    {
        void Send();
    }
}
