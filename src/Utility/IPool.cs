namespace Terminus.Utility
{
    /// <summary>
    /// A provider that takes its objects back for reuse.
    /// </summary>
    public interface IPool<T, in T1, in T2> : IProvider<T, T1, T2>
    {
        void Recycle(T obj);
    }
}
