// Stand-in for Soomla Store's catalogue types (Soomla.Store: items, purchase types, market items, categories,
// IStoreAssets, exceptions); the real kit is not available on .NET.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>The game's store catalogue, handed to SoomlaStore.Initialize.</summary>
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	/// <summary>Names and descriptions are only shown by a store UI, which there is none of here.</summary>
	public abstract class VirtualItem
	{
		public string ItemId { get; }
		/// <summary>Soomla's entity id; the same value as ItemId.</summary>
		public string ID { get { return ItemId; } }

		protected VirtualItem(string name, string description, string itemId) { ItemId = itemId; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	/// <summary>Buying or giving one pack gives CurrencyAmount of the currency CurrencyItemId.</summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good owned in any quantity.</summary>
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good bought once: its balance is 0 or 1.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	// Only named by store event signatures: the game's catalogue has none of them.
	public class EquippableVG : LifetimeVG { EquippableVG() : base(null, null, null, null) { } }
	public class UpgradeVG : LifetimeVG { UpgradeVG() : base(null, null, null, null) { } }

	public class VirtualCategory
	{
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds) { GoodItemIds = goodItemIds; }
	}

	public abstract class PurchaseType { }

	/// <summary>Bought with real money through the platform's billing.</summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	/// <summary>A billing product. The Market* values come from the market's product details, which the
	/// stand-in billing never fetches, so they stay empty.</summary>
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency = "";
		public string MarketCurrencyCode = "";

		public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal)
			: base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
	}
}
