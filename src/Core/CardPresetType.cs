/*
 * A card preset's type, read from CardPreset.Type: Unit, Support or Action.
 */
namespace Terminus.Core
{
	public enum CardPresetType
	{
		Unit,
		Support,
		Action
	}
}
