using UnityEngine;

namespace Terminus.AssetsManagement
{
	/// <summary>
	/// A mission's sprites on the map; a boss mission also has a temper sprite.
	/// </summary>
	public sealed class MapMissionAssets
	{
		public Sprite PortraitSprite;
		public Sprite TemperSprite;
	}
}
