/*
 * Holds serializable shop state: offers and items in separate arrays, both exposed as
 * IShopProductState so a product can be found by id across the two. Date and currency fields are
 * kept as strings and parsed lazily into cached typed values on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Terminus.Core.Configs;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Game.SaveLoad
{
	[Serializable]
	public sealed class ShopState
	{
		public string FreeChestReady;
		public OfferState[] Offers;
		public ItemState[] Items;

		public ShopState() { }

		/// <summary>
		/// Stays null and is re-parsed on each get while FreeChestReady is empty or unparsable;
		/// after one successful parse, later edits to FreeChestReady are not seen.
		/// </summary>
		private DateTime? _freeChestReadyTime;

		/// <summary>
		/// Returns null when no item has the id; with duplicate ids the first wins.
		/// </summary>
		public ItemState GetItem(string id) => Items.FirstOrDefault(i => i.Id == id);

		public OfferState GetOffer(string id) => Offers.FirstOrDefault(o => o.Id == id);

		public DateTime? FreeChestReadyTime
		{
			get
			{
				if (_freeChestReadyTime == null && !FreeChestReady.IsNullOrEmpty())
				{
					if (DateTime.TryParse(FreeChestReady, out var dateTime))
						_freeChestReadyTime = dateTime;
				}

				return _freeChestReadyTime;
			}
		}

		/// <summary>
		/// Offers come before items, so GetProduct returns the offer when an offer and an item
		/// share an id.
		/// </summary>
		public IEnumerable<IShopProductState> Products
		{
			get
			{
				foreach (var offer in Offers)
					yield return offer;
				foreach (var item in Items)
					yield return item;
			}
		}

		public IShopProductState GetProduct(string id) => Products.FirstOrDefault(p => p.Id == id);
	}

	[Serializable]
	public sealed class OfferState : IShopProductState
	{
		public string Id;
		public CurrencyValue Price;
		public CurrencyValue[] Grant;
		public int Benefit;
		public TimeSpan? RemainsTime;
		public bool IsSingleOffer;
		public bool IsPurchased;
		public string Hides;
		/// <summary>
		/// &amp;&amp; binds before ||, so a purchased single offer is depleted, and so is any offer
		/// whose RemainsTime is zero or negative; a null RemainsTime compares false and never
		/// depletes.
		/// </summary>
		public bool IsDepleted => IsSingleOffer && IsPurchased || RemainsTime <= TimeSpan.Zero;
		string IShopProductState.Id => Id;
		CurrencyValue IShopProductState.Price => Price;
		IEnumerable<CurrencyValue> IShopProductState.Grant => Grant;
		string IShopProductState.Chest => null;
		string IShopProductState.Card => null;
	}
	[Serializable]
	public sealed class ItemState : IShopProductState
	{
		public string Id;
		public string Card;
		public string Chest;
		public CurrencyValue Grants;
		public CurrencyValue Price;
		public int Benefit;
		public bool IsSingleOffer;
		public bool IsPurchased;
		public bool IsDepleted => IsSingleOffer && IsPurchased;
		string IShopProductState.Id => Id;
		CurrencyValue IShopProductState.Price => Price;
		/// <summary>
		/// Wraps the single Grants value as a one-element sequence to match the offer's array form.
		/// </summary>
		IEnumerable<CurrencyValue> IShopProductState.Grant
		{
			get { yield return Grants; }
		}
		string IShopProductState.Chest => Chest;
		string IShopProductState.Card => Card;
	}

	[Serializable]
	public sealed class CurrencyValue
	{
		/// <summary>
		/// Once cached, assigning Currency directly is ignored; the setter updates both. A null or
		/// unknown Currency string reads as ShopCurrency.None.
		/// </summary>
		private ShopCurrency? _shopCurrency;

		public string Currency;
		public int Amount;

		public ShopCurrency ShopCurrency
		{
			get
			{
				if (_shopCurrency == null)
				{
					if (!Enum.TryParse(Currency, out ShopCurrency shopCurrency))
						shopCurrency = ShopCurrency.None;
					_shopCurrency = shopCurrency;
				}

				return _shopCurrency.Value;
			}
			set
			{
				_shopCurrency = value;
				Currency = value.ToString();
			}
		}

		public CurrencyValue() { }

		public CurrencyValue(ShopCurrency shopCurrency, int amount = 0)
		{
			ShopCurrency = shopCurrency;
			Amount = amount;
		}

		public override string ToString() => $"{Amount} {ShopCurrency}";

		/// <summary>
		/// Builds a new instance with amount 0 on every access.
		/// </summary>
		public static CurrencyValue None => new(ShopCurrency.None);
		public static CurrencyValue ST(int amount = 0) => new(ShopCurrency.ST, amount);
		public static CurrencyValue AU(int amount = 0) => new(ShopCurrency.AU, amount);
		public static CurrencyValue FL(int amount = 0) => new(ShopCurrency.FL, amount);
		public static CurrencyValue RM(int amount = 0) => new(ShopCurrency.RM, amount);
	}
}
