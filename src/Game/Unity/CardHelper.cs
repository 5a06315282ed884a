using System.Linq;
using System.Text;
using Terminus.Core;
using Terminus.Utility;

namespace Terminus.Game.Unity
{
	/// <summary>
	/// Card texts built from the localization terms.
	/// </summary>
	public static class CardHelper
	{
		/// <summary>
		/// The description of a card that is not a unit, term "Cards/Desc/&lt;name&gt;" with its LEVEL.
		/// </summary>
		public static string CardDesc(string technicalName, int level)
		{
			var parameters = LocalizationUtility.GetParams();
			parameters._Params.Clear();
			parameters.SetParameterValue("LEVEL", level.ToString());
			return LocalizationUtility.GetTranslation($"Cards/Desc/{technicalName}", parameters);
		}

		/// <summary>
		/// One line per awaken ability, term "Ability/Desc/&lt;id&gt;".
		/// </summary>
		public static void AppendAwakenAbilities(Unit unit, StringBuilder sb)
		{
			foreach (var ability in unit.abilities.Where(a => a.isAwaken))
			{
				sb.AppendLine(LocalizationUtility.Get($"Ability/Desc/{ability.Id}"));
			}
		}
	}
}
