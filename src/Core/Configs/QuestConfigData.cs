/*
 * One quest: its name, goal kind and amount, optional mission and category, and optional chest
 * token and gold payouts.
 */
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class QuestConfigData
	{
		public string TechnicalName { get; set; }
		public QuestGoal Goal { get; set; }
		public int Amount { get; set; }
		public string Mission { get; set; }
		public string Category { get; set; }
		public int? ChestTokens { get; set; }
		public int? Gold { get; set; }
	}
}
