using Terminus.Game;

namespace Terminus.Core
{
	public static class AbilityManager
	{
		/// <summary>
		/// A fresh copy of the configured ability at the given card level; null for an unknown id.
		/// </summary>
		public static Ability GetByIdClone(string id, int level)
		{
			var ability = ConfigDataProvider.GetAbility(id)?.Clone();
			if (ability != null)
				ability.CardLevel = level;
			return ability;
		}
	}
}
