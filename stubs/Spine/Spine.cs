// Stand-in for the Spine runtime (namespaces Spine and Spine.Unity): a skeleton and its UI component, state only.
namespace Spine
{
    public class Skeleton
    {
        public string SkinName { get; set; }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public Spine.Skeleton Skeleton { get; } = new Spine.Skeleton();
        public string startingAnimation;
        public bool startingLoop;
    }
}
