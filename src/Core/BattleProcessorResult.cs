using System.Collections.Generic;
using Terminus.Core.Effects;

namespace Terminus.Core
{
	/// <summary>
	/// Every change record that one ability application produces.
	/// </summary>
	public class BattleProcessorResult
	{
		public List<ModificationParam> difResult = new List<ModificationParam>();
	}
}
