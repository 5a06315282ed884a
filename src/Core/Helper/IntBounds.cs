/*
 * Closed integer interval with both ends included: (2, 4) contains 2, 3 and 4, and a Min above Max
 * contains nothing.
 */
namespace Terminus.Core.Helper
{
    public struct IntBounds
    {
        public readonly int Min;
        public readonly int Max;
        
        public IntBounds(int min, int max)
        {
            this.Min = min;
            this.Max = max;
        }
        
        public bool Contains(int i)
        {
            return Min <= i && i <= Max;
        }
    }
}
