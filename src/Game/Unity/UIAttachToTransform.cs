using UnityEngine;

namespace Terminus.Game.Unity
{
    /// <summary>
    /// Keeps this UI object (on the battle's world-space canvas) over a world transform.
    /// </summary>
    public sealed class UIAttachToTransform : MonoBehaviour
    {
        public Transform AttachTarget;

        public void SetPosition()
        {
            if (AttachTarget == null) return;
            transform.position = AttachTarget.position;
        }

        void LateUpdate()
        {
            SetPosition();
        }
    }
}
