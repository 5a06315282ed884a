using Terminus.Core.Effects;
using Terminus.Core.Helper;

namespace Terminus.Game.Messages
{
	/// <summary>
	/// Messages between the screens.
	/// </summary>
	public static class UiMessageBus
	{
		public static readonly Message Settings = new Message();
		public static readonly Message<ModificationParam, int> UnitStatChange = new Message<ModificationParam, int>();
	}
}
