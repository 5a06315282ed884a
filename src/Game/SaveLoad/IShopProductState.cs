/*
 * Read-only shop product view: id, price, granted currency values, and chest and card strings.
 */
using System.Collections.Generic;

namespace Terminus.Game.SaveLoad
{
	public interface IShopProductState
	{
		string Id { get; }
		CurrencyValue Price { get; }
		IEnumerable<CurrencyValue> Grant { get; }
		string Chest { get; }
		string Card { get; }
	}
}
