using UnityEngine;

namespace Terminus.Utility
{
    public sealed class LocalRotationBehaviour : MonoBehaviour
    {
        public float AnglesPerSecond = 360.0f;
        public Vector3 Scale = Vector3.one;

        private void Start()
        {
            // Random.Range with ints returns 0 to 359; Scale chooses which axes get this random
            // start angle.
            transform.localRotation = Quaternion.Euler(Random.Range(0, 360) * Scale);
        }

        private void LateUpdate()
        {
            var delta = AnglesPerSecond * Time.deltaTime * Scale;
            // Turns the current rotation by the per-frame delta, scaled per axis, so a zero axis in
            // Scale does not spin.
            transform.localRotation *= Quaternion.Euler(delta);
        }
    }
}
