/*
 * Copies Offset into this transform's local x and y, in edit mode too, keeping the current local
 * z. It writes only on frames where Offset differs from the last value written.
 */
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Story.Helpers
{
    [ExecuteInEditMode]
    public sealed class LocalOffsetBehavior : MonoBehaviour
    {
        public Vector2 Offset;
        private Vector2 _oldOffset = new Vector2(float.NaN, float.NaN);
        

        private void Update()
        {
            if (_oldOffset.x.Equals(Offset.x) && _oldOffset.y.Equals(Offset.y))
            {
                return;
            }

            _oldOffset = Offset;

            transform.localPosition = Offset.GetVector3(transform.localPosition.z);
        }
    }
}
