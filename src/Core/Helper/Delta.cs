/*
 * Holds an old and a new value of one thing. The single-value constructor sets both to the same
 * value, which gives a delta with no change.
 */
namespace Terminus.Core.Helper
{
    public struct Delta<T>
    {
        public readonly T OldValue;
        public readonly T NewValue;

        public Delta(T value)
        {
            this.OldValue = value;
            this.NewValue = value;
        }

        public Delta(T oldValue, T newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }
}
