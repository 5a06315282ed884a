/*
 * Holds one shared float constant, set to zero, for FMOD sound code.
 */
namespace Terminus.Assets.Scripts.FMOD
{
	public sealed class FmodConst
	{
		public const float BattleUnitDepth = 0;
	}
}
