/*
 * Converts Unity vectors: adds or replaces z, and rounds a Vector2 to an IntVector2.
 */
using Terminus.Core.Helper;
using UnityEngine;

namespace Terminus.Extensions
{
    public static class VectorExtensions
    {
        public static Vector3 GetVector3(this Vector2 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }

        public static Vector3 WithZ(this Vector3 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }

        public static IntVector2 RoundToInt(this Vector2 vector)
        {
            // Mathf.RoundToInt rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
            return new IntVector2(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y));
        }
    }
}
