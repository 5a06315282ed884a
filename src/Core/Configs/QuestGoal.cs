namespace Terminus.Core.Configs
{
	public enum QuestGoal
	{
		None,
		WinMission,
		WinPvp,
		OpenChest,
		UpgradeCard
	}
}
