using System;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	/// <summary>
	/// A duration in parts; an unset part counts as 0.
	/// </summary>
	[GenerateUnityProxy]
	public struct HubTime
	{
		public float? Days { get; set; }
		public float? Hours { get; set; }
		public float? Mins { get; set; }
		public float? Secs { get; set; }

		public static implicit operator TimeSpan(HubTime time)
		{
			return TimeSpan.FromDays(time.Days ?? 0) + TimeSpan.FromHours(time.Hours ?? 0) +
			       TimeSpan.FromMinutes(time.Mins ?? 0) + TimeSpan.FromSeconds(time.Secs ?? 0);
		}
	}
}
