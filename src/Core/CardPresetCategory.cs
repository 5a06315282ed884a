/*
 * Card categories; MissionStageDeckGenerationData can name one for each deck part.
 */
namespace Terminus.Core
{
	public enum CardPresetCategory
	{
		ens,
		gray,
		gell,
		friz,
		ekonia,
		bandit,
		berkana
	}
}
