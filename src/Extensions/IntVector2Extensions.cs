using Terminus.Core.Helper;
using UnityEngine;

namespace Terminus.Extensions
{
    public static class IntVector2Extensions
    {
        /// <summary>
        ///     Converts the given Vector3 into an IntVector2
        /// </summary>
        /// <param name="v">Vector3 to convert</param>
        /// <returns></returns>
        public static IntVector2 ToIntVector(this Vector3 v)
        {
            // Each axis is rounded and z is dropped; Mathf.RoundToInt rounds halves to even, so
            // 2.5 gives 2 and 3.5 gives 4.
            return new IntVector2(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
        }
    }
}
