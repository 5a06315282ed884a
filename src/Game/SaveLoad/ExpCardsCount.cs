/*
 * Keeps per-category counts in a dictionary that the constructor fills once. A category repeated
 * in the input overwrites the earlier count, and absent categories read as 0.
 */
using System.Collections.Generic;
using System.Linq;
using Terminus.Core;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// The experience cards the player holds, counted per card category.
	/// </summary>
	public sealed class ExpCardsCount
	{
		private readonly Dictionary<CardPresetCategory, int> _counts = new Dictionary<CardPresetCategory, int>();

		public ExpCardsCount(IEnumerable<KeyValuePair<CardPresetCategory, int>> counts)
		{
			foreach (var count in counts)
			{
				_counts[count.Key] = count.Value;
			}
		}

		public int GetCategory(CardPresetCategory category) => _counts.TryGetValue(category, out var count) ? count : 0;

		/// <summary>
		/// Categories with a zero or negative count are left out.
		/// </summary>
		public IEnumerable<CardPresetCategory> GetNonEmptyCategories() => _counts.Where(c => c.Value > 0).Select(c => c.Key);

		public override string ToString() => string.Join(", ", _counts.Select(c => $"{c.Key}: {c.Value}"));
	}
}
