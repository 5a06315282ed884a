namespace Terminus.Game.Camp.UI.MissionsMap
{
	/// <summary>
	/// The kind of a mission node on the map; each has its own frame.
	/// </summary>
	public enum MissionType
	{
		Common,
		Item,
		Hero,
		Boss
	}
}
