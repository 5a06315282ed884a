namespace Terminus.Core.Configs
{
	/// <summary>
	/// The names are the quest "Type" strings of the server.
	/// </summary>
	public enum QuestGoal
	{
		PveVictory,
		PvpVictory,
		OpenChest
	}
}
