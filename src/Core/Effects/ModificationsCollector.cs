/*
 * Merges and filters lists of ModificationParam entries. The static helpers sum deltas across an
 * enumerable, either into one untargeted total per stat or into one clone per target, stat and
 * tag. ModificationsCollector wraps a sequence and offers tag and stat filters, de-duplication by
 * target and a per-unit total. Filter returns lazy queries over the wrapped sequence, while the
 * uniq-unit filters and SafeCollapse build new lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace Terminus.Core.Effects
{
	public static class ModificationsCollectorHelper
	{
		public static ModificationParam Collapse(this IEnumerable<ModificationParam> modifications, int stat)
		{
			// The result has no target, so Add merges every entry of the stat whatever its target;
			// for example, deltas of -3 on one unit and +5 on another give 2.
			var result = new ModificationParam(null, stat, 0, null, 0, "");
			foreach (ModificationParam param in modifications.Where(t => t.stat == stat))
			{
				result.Add(param);
			}
			return result;
		}


		public static List<ModificationParam> SafeCollapse(this IEnumerable<ModificationParam> modifications)
		{
			List<ModificationParam> result = new List<ModificationParam>();
			foreach (var source in modifications)
			{
				var     userRef = source.target;
				var     statRef = source.stat;
				var     tagRef = source.tag;
				var current = result.FirstOrDefault(x => x.target == userRef && x.stat == statRef && x.tag == tagRef);
				if (current != null)
				{
					// Only delta is summed into the clone, so sourceDelta keeps the first entry's
					// value.
					current.delta += source.delta;
				}
				else
				{
					// Cloning keeps the caller's entries from being changed by the later sums.
					result.Add(source.Clone());
				}
			}
			return result;
		}
	}

	public class ModificationsCollector
	{
		public IEnumerable<ModificationParam> modifications { get; private set; }
		public ModificationsCollector()
		{
			modifications = new List<ModificationParam>();
		}

		public ModificationsCollector(IEnumerable<ModificationParam> modifications)
		{
			// Stores the sequence itself, so a lazy query passed here is re-run by every filter.
			this.modifications = modifications;
		}

		public IEnumerable<ModificationParam> FilterUniqUnits(string tag)
		{
			IEnumerable<ModificationParam> filtered =
				string.IsNullOrEmpty(tag)
					? modifications
					: modifications.Where(t => t.tag == tag);

			var result = new List<ModificationParam>();
			// Entries with no change are dropped unless their stat is 0. Of the rest, only the
			// first per target in sequence order is kept.
			foreach (var param in filtered.Where(x => x.delta != 0 || x.sourceDelta != 0 || x.stat == 0))
			{
				if (!result.Exists(x => x.target == param.target))
				{
					result.Add(param);
				}
			}
			return result;
		}

		public IEnumerable<ModificationParam> FilterUniqUnits(string tag, int statFilter)
		{
			IEnumerable<ModificationParam> filtered =
				string.IsNullOrEmpty(tag)
					? modifications.Where(t => t.stat == statFilter)
					: modifications.Where(t => t.tag == tag && t.stat == statFilter);

			var result = new List<ModificationParam>();
			foreach (var param in filtered.Where(x => x.delta != 0 || x.sourceDelta != 0 || x.stat == 0))
			{
				if (!result.Exists(x => x.target == param.target))
				{
					result.Add(param);
				}
			}

			return result;
		}

		public IEnumerable<ModificationParam> Filter(string tag)
		{
			return string.IsNullOrEmpty(tag)
				? modifications
				: modifications.Where(t => t.tag == tag);
		}

		public IEnumerable<ModificationParam> Filter(string tag, int statFilter)
		{
			return string.IsNullOrEmpty(tag)
				? modifications.Where(t => t.stat == statFilter)
				: modifications.Where(t => t.tag == tag && t.stat == statFilter);
		}

		/// <summary>
		/// Sums the entries where the unit is the target and those it cast on other units; one where
		/// a unit acts on itself is counted once.
		/// </summary>
		public ModificationParam Collapse(Unit target, int stat)
		{
			// Giving the result the same target makes Add accept each entry of the first loop.
			ModificationParam result = new ModificationParam(target, stat, 0, null, 0, "");
			foreach (ModificationParam param in modifications.Where(t => t.target == target && t.stat == stat))
			{
				result.Add(param);
			}
			foreach (ModificationParam param in modifications.Where(t => t.caster == target && t.target != target && t.stat == stat))
			{
				result.delta += param.delta;
			}
			return result;
		}
	}
}
