using System;
using System.Collections.Generic;
using System.Linq;
using Terminus.Core.Helper;

namespace Terminus.Core
{
	/// <summary>
	/// One side of a match: its units (alive or not), its start cells, its facing and its card piles.
	/// </summary>
	public class Team
	{
		static readonly Random _random = new Random();

		public uint id;
		public int round;
		public Match match;
		public Team opposite;
		public IntVector2 dir;
		public List<IntVector2> startPositions;
		public List<Unit> units = new List<Unit>();
		public List<UnitCard> unitCards = new List<UnitCard>();
		public List<UnitCard> supportCards = new List<UnitCard>();
		public List<UnitCard> roundCards = new List<UnitCard>();

		public Team(uint id, IntVector2 dir, IEnumerable<IntVector2> startPositions)
		{
			this.id = id;
			this.dir = dir;
			this.startPositions = startPositions.ToList();
		}

		public IEnumerable<Unit> AliveUnits() => units.Where(u => u.hp > 0);

		public void AddUnit(Unit unit)
		{
			unit.team = this;
			units.Add(unit);
		}

		public void AddUnitCard(UnitCard card) => unitCards.Add(card);

		public void AddSuppotCard(UnitCard card) => supportCards.Add(card);

		/// <summary>
		/// A card given for the current round.
		/// </summary>
		public void AddRoundCard(string techName, int level) => roundCards.Add(CardFactory.CreateCard(techName, level));

		public void ShuffleCards()
		{
			Shuffle(unitCards);
			Shuffle(supportCards);
		}

		static void Shuffle(List<UnitCard> cards)
		{
			for (int i = cards.Count - 1; i > 0; i--)
			{
				int j = _random.Next(i + 1);
				var t = cards[i];
				cards[i] = cards[j];
				cards[j] = t;
			}
		}
	}
}
