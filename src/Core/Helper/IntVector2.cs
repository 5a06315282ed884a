/*
 * An integer grid position or offset with value equality, so it can key dictionaries such as
 * Ground's cells. It also gives component-wise arithmetic, as used for Team.dir and unit
 * positions.
 */
namespace Terminus.Core.Helper
{
    public struct IntVector2 : System.IEquatable<IntVector2>
    {
        public int x;
        public int y;

        public IntVector2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Ground uses Zero as the lower corner of its bounds.
        /// </summary>
        public static readonly IntVector2 Zero = new IntVector2(0, 0);
        public static readonly IntVector2 One = new IntVector2(1, 1);
        public static readonly IntVector2 Up = new IntVector2(0, 1);
        public static readonly IntVector2 Right = new IntVector2(1, 0);

        /// <summary>
        /// For example, (-3, 2).Abs is (3, 2).
        /// </summary>
        public IntVector2 Abs => new IntVector2(System.Math.Abs(x), System.Math.Abs(y));

        /// <summary>
        /// The sign of each component, so (3,-2) gives (1,-1) and (0,4) gives (0,1).
        /// </summary>
        public IntVector2 TruncateToDirection() => new IntVector2(System.Math.Sign(x), System.Math.Sign(y));

        /// <summary>
        /// Works per component, so Min((1,5),(3,2)) is (1,2), which is neither input.
        /// </summary>
        public static IntVector2 Min(IntVector2 a, IntVector2 b) => new IntVector2(System.Math.Min(a.x, b.x), System.Math.Min(a.y, b.y));
        public static IntVector2 Max(IntVector2 a, IntVector2 b) => new IntVector2(System.Math.Max(a.x, b.x), System.Math.Max(a.y, b.y));

        public static IntVector2 operator +(IntVector2 a, IntVector2 b) => new IntVector2(a.x + b.x, a.y + b.y);
        public static IntVector2 operator -(IntVector2 a, IntVector2 b) => new IntVector2(a.x - b.x, a.y - b.y);
        public static IntVector2 operator -(IntVector2 a) => new IntVector2(-a.x, -a.y);
        /// <summary>
        /// Adds the scalar to both parts, so (2,3) + 1 is (3,4).
        /// </summary>
        public static IntVector2 operator +(IntVector2 a, int d) => new IntVector2(a.x + d, a.y + d);
        public static IntVector2 operator -(IntVector2 a, int d) => new IntVector2(a.x - d, a.y - d);
        public static IntVector2 operator *(IntVector2 a, int k) => new IntVector2(a.x * k, a.y * k);
        public static IntVector2 operator *(int k, IntVector2 a) => a * k;
        /// <summary>
        /// Equal only when both components match; Equals and GetHashCode agree with this.
        /// </summary>
        public static bool operator ==(IntVector2 a, IntVector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(IntVector2 a, IntVector2 b) => !(a == b);

        public bool Equals(IntVector2 other) => this == other;
        public override bool Equals(object obj) => obj is IntVector2 other && this == other;
        /// <summary>
        /// Multiplies x by 397, then xors y, so (1,2) gives 397 xor 2, which is 399.
        /// </summary>
        public override int GetHashCode() => (x * 397) ^ y;
        public override string ToString() => $"({x}, {y})";
    }
}
