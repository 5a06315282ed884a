/*
 * A record of a source name, hp and at integers, ability ids to add and to remove, and a
 * string-to-int Upgrade map.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.CTO.Battle
{
	[GenerateUnityProxy]
	public sealed class UnitOverride
	{
		public string Source { get; set; }
		public int Hp { get; set; }
		public int At { get; set; }
		public List<string> AddAbility { get; set; }
		public List<string> RemoveAbility { get; set; }
		public Dictionary<string, int> Upgrade { get; set; }
	}
}
