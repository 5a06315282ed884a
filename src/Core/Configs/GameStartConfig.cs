/*
 * Starting resources, unit and card lists for a new game, with per-name experience card counts
 * under Exp; both types are plain GenerateUnityProxy property bags.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;


namespace Terminus.Core.Configs
{

	[GenerateUnityProxy]
	public sealed class GameStartData
	{
		public int Gold { get; set; }
		public int Strix { get; set; }
		public int Flask { get; set; }
		/// <summary>
		/// The list properties have no initializer, so they stay null until something assigns them.
		/// </summary>
		public List<string> Units { get; set; }
		public List<string> Cards { get; set; }
		public List<string> Free { get; set; }
		public ExpCardsCountData Exp { get; set; }
		public int DuplicatesCount { get; set; }
	}


	[GenerateUnityProxy]
	public sealed class ExpCardsCountData
	{
		public int Ens { get; set; }
		public int Gray { get; set; }
		public int Gell { get; set; }
		public int Friz { get; set; }
		public int Ekonia { get; set; }
		public int Bandit { get; set; }
		public int Berkana { get; set; }

	}
}
