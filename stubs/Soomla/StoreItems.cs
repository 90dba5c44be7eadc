// Stand-in for Soomla Store's catalogue types (Soomla.Store: items, purchase types, market items, categories,
// IStoreAssets, exceptions); the real kit is not available on .NET.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>The game's store catalogue, handed to SoomlaStore.Initialize.</summary>
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId { get; set; }
		/// <summary>Soomla's entity id; the same value as ItemId.</summary>
		public string ID { get { return ItemId; } }

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name; Description = description; ItemId = itemId;
		}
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

	public class EquippableVG : LifetimeVG
	{
		public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class UpgradeVG : LifetimeVG
	{
		public string GoodItemId;

		public UpgradeVG(string goodItemId, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
		}
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name; GoodItemIds = goodItemIds;
		}
	}

	public abstract class PurchaseType { }

	/// <summary>Bought with real money through the platform's billing.</summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) : this(new MarketItem(productId, price)) { }
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	/// <summary>Bought by paying Amount of the item TargetItemId (usually a currency).</summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId; Amount = amount;
		}
	}

	/// <summary>A billing product. The Market* values come from the market's product details, which the
	/// stand-in billing never fetches, so they stay empty.</summary>
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency;
		public string MarketCurrencyCode;
		public string MarketTitle;
		public string MarketDescription;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
			MarketPriceAndCurrency = MarketCurrencyCode = MarketTitle = MarketDescription = "";
		}
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal)
			: base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId)
			: base("You tried to buy with itemId: " + itemId + " but you don't have enough funds to buy it.") { }
	}
}
