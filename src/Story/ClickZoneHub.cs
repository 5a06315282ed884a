using System;
using static Interpolate;

namespace Terminus.Story
{
    public static class ClickZoneHub
    {
        /// <summary>
        /// How a value glides to its new target: the ease and the time in seconds.
        /// </summary>
        [Serializable]
        public struct BlendSettings
        {
            public EaseType EaseType;
            public float Time;

            public EaseFunction EaseFunction => EaseStartStop(EaseType);
        }
    }
}
