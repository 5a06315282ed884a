/*
 * Maps ability and stat tags to hex colors, wraps text in rich-text color tags, and checks whether
 * an ability is hidden.
 */
using Terminus.Core;
using Terminus.Extensions;
using System.Collections.Generic;

namespace Terminus.Game.Unity.AbilityHelper
{
	public static class AbilityColorsHelper
	{
		static bool EnableColoring = true;
		/// <summary>
		/// Keys must stay lowercase, because GetColor lowercases the tag before the lookup.
		/// </summary>
		static Dictionary<string, string> colors = new Dictionary<string, string>()
		{
			{ "attack", "#e6b5bb" },
			{ "allies", "#93d9ff" },
			{ "defence", "#bae18a" },
			{ "passive", "#d0dff8" },
			{ "awaken", "#e9baff" },
			{ "none", "#ffe1a0" },
			{"hp_buf", "#7ff39a" },
			{ "hp", "#db5362" },
			{ "mp", "#d5a654" },
			{ "at", "#f3f3f3" },
			{ "text", "#cfac58" },
			{ "dark", "#6f7978" },
            { "player", "#39698d" },
            { "enemy", "#703330" }
		};

		public static string Colorize( string text, string tag)
        {
			string color = GetColor(tag);
			// An unknown tag gives a null color, so the text comes back unwrapped. For example,
			// tag "HP" gives <color=#db5362>text</color>.
			if (!EnableColoring || color.IsNullOrEmpty())
				return text;
			return $"<color={color}>{text}</color>";
		}

		public static string GetColor(string tag, string def = "ffffffff")
        {
			colors.TryGetValue(tag.ToLower(), out var color);

			return color;
		}

		public static bool IsHidden( this Ability ability)
        {
			return ability != null && ability.Type == "hidden";
        }

	}
}
