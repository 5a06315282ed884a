/*
 * Draws editor gizmo lines joining each child to the one before it in sibling order, tracing a
 * polyline; with fewer than two children nothing is drawn.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Terminus.Utility
{
    public class DrawLineBetweenSiblings : MonoBehaviour
    {
        private void OnDrawGizmos()
        {
            for (var i = 1; i < transform.childCount; i++)
            {
                var a = transform.GetChild(i);
                var b = transform.GetChild(i - 1);
                Gizmos.DrawLine(a.position, b.position);
            }
        }
    }
}
