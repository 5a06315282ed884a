/*
 * A class type record: title, type, extra stride length, button and ability names, and name lists
 * keyed by tier number.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class ClassType
	{
		public string Title { get; set; }
		public string Type { get; set; }
		public uint ExtraStrideLength { get; set; }
		public List<string> Buttons { get; set; }
		public List<string> Abilities { get; set; }
		public Dictionary<int, List<string>> Tiers { get; set; }
	}
}
