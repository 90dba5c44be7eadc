// Stand-in for Soomla Store's runtime (Soomla.Store: SoomlaStore, StoreInfo, StoreInventory, StoreEvents) plus the
// stand-in's own test hooks (SoomlaStandIn). Balances are kept on the device like the store database: in
// StoreBalances.json under Application.persistentDataPath, read on first use and written on each change.
// Billing never charges anyone: every market purchase is cancelled unless a test allows one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static bool initialized;

		/// <summary>Builds StoreInfo from the assets; like Soomla, refuses a second initialization.</summary>
		public static bool Initialize(IStoreAssets storeAssets)
		{
			if (initialized)
			{
				Debug.LogError("SOOMLA SoomlaStore is already initialized. You can't initialize it twice!");
				return false;
			}
			StoreInfo.SetStoreAssets(storeAssets);
			initialized = true;
			StoreEvents.Raise(StoreEvents.OnSoomlaStoreInitialized);
			return true;
		}

		/// <summary>The stand-in billing has no past purchases, so there is nothing to restore.</summary>
		public static void RestoreTransactions()
		{
			StoreEvents.Raise(StoreEvents.OnRestoreTransactionsStarted);
			if (StoreEvents.OnRestoreTransactionsFinished != null) StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInfo
	{
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			Clear();
			foreach (VirtualCurrency c in assets.GetCurrencies()) items[c.ItemId] = c;
			foreach (VirtualGood g in assets.GetGoods()) items[g.ItemId] = g;
			foreach (VirtualCurrencyPack p in assets.GetCurrencyPacks()) { items[p.ItemId] = p; CurrencyPacks.Add(p); }
		}

		internal static void Clear() { items.Clear(); CurrencyPacks = new List<VirtualCurrencyPack>(); }

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId == null || !items.TryGetValue(itemId, out item)) throw new VirtualItemNotFoundException("itemId", itemId);
			return item;
		}

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			foreach (VirtualItem item in items.Values)
			{
				PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
				PurchaseWithMarket pwm = pvi == null ? null : pvi.PurchaseType as PurchaseWithMarket;
				if (pwm != null && pwm.MarketItem.ProductId == productId) return pvi;
			}
			throw new VirtualItemNotFoundException("productId", productId);
		}
	}

	public static class StoreInventory
	{
		internal static Dictionary<string, int> balances;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "StoreBalances.json"); } }

		static Dictionary<string, int> Balances
		{
			get
			{
				if (balances == null)
					balances = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
				return balances;
			}
		}

		/// <summary>A currency pack has no balance of its own (0).</summary>
		public static int GetItemBalance(string itemId)
		{
			int balance;
			Balances.TryGetValue(StoreInfo.GetItemByItemId(itemId).ItemId, out balance);
			return balance;
		}

		public static void GiveItem(string itemId, int amount) { change(StoreInfo.GetItemByItemId(itemId), amount); }

		public static void TakeItem(string itemId, int amount) { change(StoreInfo.GetItemByItemId(itemId), -amount); }

		/// <summary>Soomla order for a market item: OnItemPurchaseStarted, OnMarketPurchaseStarted, then billing's answer
		/// (the catalogue has only market-priced items).</summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (pvi == null) throw new VirtualItemNotFoundException("itemId", itemId);
			StoreEvents.Raise(StoreEvents.OnItemPurchaseStarted, pvi);
			PurchaseWithMarket market = (PurchaseWithMarket)pvi.PurchaseType;
			StoreEvents.Raise(StoreEvents.OnMarketPurchaseStarted, pvi);
			if (!SoomlaStandIn.NextMarketPurchaseSucceeds)
			{
				Debug.Log("SOOMLA billing answered UNPAID for " + market.MarketItem.ProductId);
				StoreEvents.Raise(StoreEvents.OnMarketPurchaseCancelled, pvi);
				return;
			}
			SoomlaStandIn.NextMarketPurchaseSucceeds = false;
			if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(pvi, "", new Dictionary<string, string>());
			change(pvi, 1);
			if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(pvi, "");
		}

		/// <summary>Balances never go below 0; a lifetime good holds at most 1; a pack changes its currency.</summary>
		static void change(VirtualItem item, int amount)
		{
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) { change(StoreInfo.GetItemByItemId(pack.CurrencyItemId), pack.CurrencyAmount * amount); return; }
			int balance;
			Balances.TryGetValue(item.ItemId, out balance);
			balance = Math.Max(0, balance + amount);
			if (item is LifetimeVG) balance = Math.Min(1, balance);
			Balances[item.ItemId] = balance;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Balances));
			if (item is VirtualCurrency && StoreEvents.OnCurrencyBalanceChanged != null)
				StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)item, balance, amount);
			else if (item is VirtualGood && StoreEvents.OnGoodBalanceChanged != null)
				StoreEvents.OnGoodBalanceChanged((VirtualGood)item, balance, amount);
		}
	}

	/// <summary>Soomla's store events: static delegates that scripts add handlers to.</summary>
	public static class StoreEvents
	{
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
		public static Action<EquippableVG> OnGoodEquipped;
		public static Action<EquippableVG> OnGoodUnEquipped;
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static Action OnBillingSupported;
		public static Action OnBillingNotSupported;
		public static Action<string> OnUnexpectedErrorInStore;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action OnSoomlaStoreInitialized;
		public static Action OnIabServiceStarted;
		public static Action OnIabServiceStopped;

		internal static void Raise(Action handlers) { if (handlers != null) handlers(); }
		internal static void Raise(Action<PurchasableVirtualItem> handlers, PurchasableVirtualItem pvi) { if (handlers != null) handlers(pvi); }

		internal static void Clear()
		{
			foreach (FieldInfo f in typeof(StoreEvents).GetFields(BindingFlags.Public | BindingFlags.Static)) f.SetValue(null, null);
		}
	}

	/// <summary>The stand-in's own hooks for tests (not part of Soomla).</summary>
	public static class SoomlaStandIn
	{
		/// <summary>Set by a test to let the next market purchase be paid; used up by that purchase.</summary>
		public static bool NextMarketPurchaseSucceeds;

		/// <summary>Like a new process: no catalogue, no event handlers; balances are read again from the persistent folder.</summary>
		public static void ResetForTests()
		{
			StoreInventory.balances = null;
			StoreInfo.Clear();
			StoreEvents.Clear();
			SoomlaStore.initialized = false;
			NextMarketPurchaseSucceeds = false;
		}
	}
}

namespace Soomla.Store.Example
{
	/// <summary>Soomla's editor window for the store example; there is no editor here.</summary>
	public static class ExampleWindow
	{
		public static void OpenWindow() { Debug.Log("SOOMLA ExampleWindow is editor-only; not opened"); }
	}
}
