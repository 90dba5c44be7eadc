/*
 * Soomla store sample. Example opens ExampleWindow when its object starts, and ExampleEventHandler
 * registers one handler for each of 19 StoreEvents events in its constructor. Each handler body is
 * empty, so the class only offers a place to react to purchases, refunds, balance changes, billing
 * support and store lifecycle events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store.Example
{
		public class Example : MonoBehaviour
		{
				private void Start()
						{
						ExampleWindow.OpenWindow();
				}
		}

	public class ExampleEventHandler
	{				
		/// <summary>
		/// Subscriptions are made on construction and never removed here. Each new instance
		/// therefore adds another full set of handlers and stays referenced by the static events.
		/// </summary>
		public ExampleEventHandler()
		{
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketRefund += onMarketRefund;
			StoreEvents.OnItemPurchased += onItemPurchased;
			StoreEvents.OnGoodEquipped += onGoodEquipped;
			StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
			StoreEvents.OnGoodUpgrade += onGoodUpgrade;
			StoreEvents.OnBillingSupported += onBillingSupported;
			StoreEvents.OnBillingNotSupported += onBillingNotSupported;
			StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
			StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
			StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
			StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
			StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnIabServiceStarted += onIabServiceStarted;
			StoreEvents.OnIabServiceStopped += onIabServiceStopped;
		}

		/// <summary>
		/// Receives the item bought through the platform market, its payload and a dictionary of
		/// extra strings.
		/// </summary>
		public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra){
		}
		
		public void onMarketRefund(PurchasableVirtualItem pvi){
		}
		
		public void onItemPurchased(PurchasableVirtualItem pvi, string payload){
		}

		public void onGoodEquipped(EquippableVG good){ 
		}
		
		public void onGoodUnequipped(EquippableVG good){ 
		}

		public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade){ 
		}
		
		public void onBillingSupported(){
		}
		
		public void onBillingNotSupported(){
		}

		public void onMarketPurchaseStarted(PurchasableVirtualItem pvi){
		}
		
		public void onItemPurchaseStarted(PurchasableVirtualItem pvi){
		}
		
		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi){
		}
		
		public void onUnexpectedErrorInStore(string message){
		}
		
		/// <summary>
		/// Receives the new balance and the amount added. This is the same event PuzzleHintManager
		/// and SkipButton use to refresh their coin labels.
		/// </summary>
		public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) { 
		}
		
		public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) { 
		}
		
		public void onRestoreTransactionsStarted() { 
		}
		
		/// <summary>
		/// success reports whether restoring transactions finished successfully.
		/// </summary>
		public void onRestoreTransactionsFinished(bool success) { 
		}

		public void onSoomlaStoreInitialized() { 
		}
		
		public void onIabServiceStarted() { 
		}
		
		public void onIabServiceStopped() { 	
		}
	}
}
