using System;

namespace Terminus.Core
{
	/// <summary>
	/// One numeric stat of a unit; its code is its index in Unit.stat.
	/// </summary>
	public class Stat
	{
		public const int Hp = 1;
		public const int MaxHp = 5;

		/// <summary>
		/// Stat names by code: 1 hp, 7 shield charges, 16 knockback, 17 destroy, 19 heal amount.
		/// </summary>
		public static readonly string[] Names =
		{
			"none", "hp", "at", "stride", "range", "maxhp", "armor", "shield", "clamp", "brutal",
			"caution", "ignore", "shootarmor", "poison", "drain", "regen", "knock", "destroy", "coat", "heal",
			"resist"
		};

		static readonly int[] BoolStats = { 11, 13, 17 };

		public readonly int type;
		public int value;
		readonly Unit _unit;

		public Stat(Unit unit, int type)
		{
			_unit = unit;
			this.type = type;
		}

		public string typeString => ToString(type);
		public bool isBool => Array.IndexOf(BoolStats, type) >= 0;
		public bool boolValue => value > 0;

		/// <summary>
		/// Keeps the value at 0 or more, hp at most maxhp and a flag at most 1.
		/// </summary>
		public void Modify(int delta)
		{
			int v = Math.Max(0, value + delta);
			if (type == Hp)
				v = Math.Min(v, _unit[MaxHp]);
			else if (isBool)
				v = Math.Min(v, 1);
			value = v;
		}

		/// <summary>
		/// An unknown name gives 0, the code of no stat.
		/// </summary>
		public static int ToStat(string name) => Math.Max(0, Array.IndexOf(Names, name));

		/// <summary>
		/// A code outside the table gives its number as text.
		/// </summary>
		public static string ToString(int stat) => stat >= 0 && stat < Names.Length ? Names[stat] : stat.ToString();
	}
}
