/*
 * Builds FMOD bank name strings. Fixed names cover UI, camp, map and battle audio, and prefixed
 * names are built from a unit visual or a music theme. Unit visuals first pass through the
 * optional Overrides map, then get the "fmod_bat_" prefix.
 */
using System.Collections.Generic;

namespace Terminus.FMOD
{
	public static class FmodBankName
	{
		public const string UI = "fmod_ui";

		public const string CampAmbientSounds = "fmod_amb_nethub";

		public const string CampMusic = "fmod_mus_camp";

		public const string Comics = "fmod_mus_comics";

		public const string MissionsMap = "fmod_mus_map";

		public const string BattleVictoryMusic = "fmod_mus_bat_victory";

		public const string BattleDefeatMusic = "fmod_mus_bat_defeat";

		public const string BattleAmbientSounds = "fmod_bat_amb";

		public const string BattleFx = "fmod_bat_fx";

		public const string BattleCommon = "fmod_bat_common";

		/// <summary>
		/// Keyed by the visual with every "_front" and "_back" removed. While this is null, ForUnit
		/// keeps those suffixes in the bank name.
		/// </summary>
		public static Dictionary<string, string> Overrides;
      
		public static string ForUnit(string visual)
		{
			visual = GetOverride(visual);

			return "fmod_bat_" + visual;
		}

		public static string ForBattleMusicTheme(string theme)
		{
			return "fmod_mus_bat_" + theme;
		}

		public static string ForBattleEventMusicTheme(string theme)
		{
			return "fmod_" + theme;
		}

		private static string GetOverride(string visual)
		{
			if (Overrides == null)
				return visual;

			// Example: with a map set, "tank_front" becomes "tank", and if "tank" has no entry
			// ForUnit returns "fmod_bat_tank". With no map it returns "fmod_bat_tank_front".
			visual = visual.Replace("_front", string.Empty);
			visual = visual.Replace("_back", string.Empty);

			if (!Overrides.TryGetValue(visual, out string value))
				return visual;

			return value;
		}
	}
}
