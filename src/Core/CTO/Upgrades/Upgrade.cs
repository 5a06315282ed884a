/*
 * An upgrade record with id, type, ability, icon and TierEffect entries keyed by int tier;
 * CardPreset.Upgrade holds one.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.CTO.Upgrades
{
	[GenerateUnityProxy]
	public sealed class Upgrade
	{
		public string Id { get; set; }
		public string Type { get; set; }
		public string Ability { get; set; }
		public string Icon { get; set; }
		public Dictionary<int, TierEffect> Effects { get; set; }
	}
}
