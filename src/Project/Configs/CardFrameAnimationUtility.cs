using Terminus.Core.Configs;

namespace Terminus.Project.Configs
{
    /// <summary>
    /// The card frame's animator state for each rarity.
    /// </summary>
    public static class CardFrameAnimationUtility
    {
        public static string GetAnimationName(Rarity rarity)
        {
            return "Frame" + rarity;
        }
    }
}
