/*
 * Subscribes in its constructor and never unsubscribes, so each instance created adds its own log
 * line for every store event. The handlers only log: none changes balances or game state.
 */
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

	void onSoomlaStoreInitialized()
	{
		Debug.Log("Store initialized");
	}

	void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		Debug.Log("Market purchase: " + pvi.ItemId);
	}

	void onItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		Debug.Log("Item purchased: " + pvi.ItemId);
	}

	void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
	{
		Debug.Log("Market purchase cancelled: " + pvi.ItemId);
	}

	void onRestoreTransactionsFinished(bool success)
	{
		Debug.Log("Restore transactions finished: " + success);
	}

	void onUnexpectedErrorInStore(string message)
	{
		// Logged as an error rather than a plain message, so store failures stand apart from the
		// routine purchase lines.
		Debug.LogError("Store error: " + message);
	}
}
