/*
 * Three difficulties; MissionData.GetStageData returns one stage for each.
 */
namespace Terminus.Core.Configs
{
	public enum MissionDifficulty
	{
		Normal,
		Medium,
		Hard
	}
}
