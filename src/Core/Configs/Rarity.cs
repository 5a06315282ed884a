/*
 * Card and chest rarity; Common is 0, the default value.
 */
namespace Terminus.Core.Configs
{
	public enum Rarity
	{
		Common,
		Epic,
		Legendary
	}
}
