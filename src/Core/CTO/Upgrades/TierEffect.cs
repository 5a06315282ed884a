/*
 * One tier's entry: a mode, a tag, string params and a format tag; Upgrade keys these by tier
 * number.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.CTO.Upgrades
{
	[GenerateUnityProxy]
	public sealed class TierEffect
	{
		public string Mode { get; set; }
		public string Tag { get; set; }
		public Dictionary<string, string> Params { get; set; }
		public string FormatTag { get; set; }
	}
}
