using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// Logs the store events; StoreInventory grants bought items itself and the popups react to the
/// events they need.
/// </summary>
public class PlayroomStoreEventHandler
{
	public PlayroomStoreEventHandler()
	{
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
	}

	public void onSoomlaStoreInitialized()
	{
		Debug.Log("Store initialized");
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		Debug.Log("Market purchase: " + pvi.ItemId);
	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		Debug.Log("Item purchased: " + pvi.ItemId);
	}

	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
	{
		Debug.Log("Market purchase cancelled: " + pvi.ItemId);
	}

	public void onRestoreTransactionsFinished(bool success)
	{
		Debug.Log("Restore transactions finished: " + success);
	}

	public void onUnexpectedErrorInStore(string message)
	{
		Debug.LogError("Store error: " + message);
	}
}
