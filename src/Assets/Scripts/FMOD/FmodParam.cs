/*
 * Immutable name-and-value pair that the sound cache stores for each event path.
 */
namespace Terminus.Assets.Scripts.FMOD
{
	public sealed class FmodParam
	{
		public readonly string Name;
		public readonly float Value;

		public FmodParam(string name, float value)
		{
			Name = name;
			Value = value;
		}
	}
}
