/*
 * Serializable card record: ids, experience, level and a new flag.
 */
using System;

namespace Terminus.Game.SaveLoad
{
	[Serializable]
	public sealed class CardState
	{
		public string Id;
		public string TechnicalName;
		public int Experience;
		public int Level;
		public bool IsNew;
	}
}
