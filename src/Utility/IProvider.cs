/*
 * Provider interfaces for zero, one or two arguments; IPool builds on the two-argument form.
 */
namespace Terminus.Utility
{
    public interface IProvider<out T>
    {
        T Provide();
    }

    public interface IProvider<out T, in T1>
    {
        T Provide(T1 arg);
    }

    public interface IProvider<out T, in T1, in T2>
    {
        T Provide(T1 arg1, T2 arg2);
    }
}
