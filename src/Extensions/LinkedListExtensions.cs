using System.Collections.Generic;
using UnityEngine;

namespace Terminus.Extensions
{
    /// <summary>
    ///     Collection of helper methods that are missing in the default library
    /// </summary>
    public static class LinkedListExtensions
    {
        #region LinkedListNode

        /// <summary>
        ///     Get the node in the given direction looping back if necessary
        /// </summary>
        /// <param name="node">Start Node</param>
        /// <param name="directionAndSteps">The Direction and Steps of the node to return</param>
        /// <returns>The node in the given direction</returns>
        public static LinkedListNode<T> GetLooped<T>(this LinkedListNode<T> node, int directionAndSteps)
        {
            if(directionAndSteps == 0)
            {
                return node;
            }

            // Positive counts move forward via Next and negative ones backward via Previous, each
            // wrapping at the ends.
            return directionAndSteps > 0
                ? node.GetNextLooped(directionAndSteps)
                : node.GetPrevLooped(-directionAndSteps);
        }

        #endregion

        public static T GetNextLooped<T>(this IList<T> list, T item)
        {
            // IndexOf finds the first match, so with duplicates the step starts from the first
            // one; an absent item gives -1 and default is returned.
            int index = list.IndexOf(item);
            if(!list.IsValidIndex(index))
            {
                return default;
            }

            index += 1;
            // Stepping past the last element wraps to index 0.
            if(index >= list.Count)
            {
                index = 0;
            }

            return list[index];
        }

        public static T GetPrevLooped<T>(this IList<T> list, T item)
        {
            int index = list.IndexOf(item);
            if(!list.IsValidIndex(index))
            {
                return default;
            }

            index -= 1;
            if(index < 0)
            {
                index = list.Count - 1;
            }

            return list[index];
        }

        public static LinkedListNode<T> GetNextLooped<T>(this LinkedListNode<T> node, int steps = 1)
        {
            var next = node;
            while(steps > 0)
            {
                // At the tail this wraps to List.First, so the node must still belong to a list.
                next = node.Next ?? node.List.First;
                node = next;
                --steps;
            }

            // Steps of 0 or less return the start node. Example: in A, B, C, starting at C with 2
            // steps gives B.
            return next;
        }

        public static LinkedListNode<T> GetPrevLooped<T>(this LinkedListNode<T> node, int steps = 1)
        {
            var prev = node;
            while(steps > 0)
            {
                // At the head this wraps to List.Last, so in A, B, C one step back from A gives C.
                prev = node.Previous ?? node.List.Last;
                node = prev;
                --steps;
            }

            return prev;
        }
    }
}
