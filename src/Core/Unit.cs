/*
 * Holds a unit's identity from config, its team and position, a stat table sized to Stat.Names,
 * tags, abilities, buffs and items. CardFactory fills a new unit, Team.AddUnit sets its team, and
 * BattleProcessor.ExecuteMove keeps pos in step with the cell that holds it.
 */
using System.Collections.Generic;
using System.Linq;
using Terminus.Core.Configs;
using Terminus.Core.Helper;

namespace Terminus.Core
{
	/// <summary>
	/// A battle unit; its numeric stats sit in stat[code] (see Stat.Names).
	/// </summary>
	public class Unit
	{
		public string techName;
		public string visual;
		public int level;
		public bool isHero;
		public CardPreset preset;
		public Team team;
		/// <summary>
		/// Must match the cell whose unit is this one; ExecuteMove updates both.
		/// </summary>
		public IntVector2 pos;
		public readonly Stat[] stat;
		public List<string> tags = new List<string>();
		public List<Ability> abilities = new List<Ability>();
		public List<Buf> buffList = new List<Buf>();
		public List<Buf> items = new List<Buf>();

		public Unit()
		{
			// One Stat per name, each linked to this unit so that hp changes can clamp to maxhp.
			stat = Enumerable.Range(0, Stat.Names.Length).Select(i => new Stat(this, i)).ToArray();
		}

		/// <summary>
		/// Reads the raw value; a code outside the table throws IndexOutOfRangeException.
		/// </summary>
		public int this[int code] => stat[code].value;

		public int hp => this[Stat.Hp];
		/// <summary>
		/// These codes follow the order of Stat.Names, so 6 is armor.
		/// </summary>
		public int at => this[2];
		public int stride => this[3];
		public int range => this[4];
		public int armor => this[6];
		public int shield => this[7];
		public int clamp => this[8];
		public int brutal => this[9];
		public int caution => this[10];
		public int ignore => this[11];
		public int shootarmor => this[12];
		public int poison => this[13];
		public int drain => this[14];
		public int regen => this[15];
		public int knock => this[16];
		public int destroy => this[17];
		public int coat => this[18];
	}
}
