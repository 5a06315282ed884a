/*
 * All quest configs, plus a sequence of quest names.
 */
using System.Collections.Generic;
using Terminus.Core.Helper;

namespace Terminus.Core.Configs
{
	[GenerateUnityProxy]
	public sealed class QuestsConfigData
	{
		public List<QuestConfigData> Quests { get; set; }
		public List<string> Sequence { get; set; }
	}
}
