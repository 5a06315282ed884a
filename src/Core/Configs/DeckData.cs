/*
 * A named deck: its technical name and its list of card names.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class DeckData
	{
		public string TechnicalName { get; set; }
		public List<string> Cards { get; set; }
	}
}
