/*
 * Serializable chest record holding only an id and a technical name.
 */
using System;

namespace Terminus.Game.SaveLoad
{
	[Serializable]
	public sealed class ChestState
	{
		public string Id;
		public string TechnicalName;
	}
}
