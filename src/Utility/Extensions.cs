/*
 * Creates a ComponentFactory from a prototype. When a cache collection is given, its items are
 * recycled into the new pool, which deactivates them and clears the collection if it is writable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Terminus.Utility
{
    public static class Extensions
    {
        public static ComponentFactory<T> CreateFactory<T>(this T origin, ICollection<T> cache = null,
            int maxCount = -1, bool dontDestroyOnLoad = false) where T : Component
        {
            var factory = new ComponentFactory<T>(origin, maxCount, dontDestroyOnLoad);
            if (cache != null)
            {
                factory.Recycle(cache);
            }
            return factory;
        }
    }
}
