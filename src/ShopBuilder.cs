/*
 * Fills a scrollable NGUI grid with one button per store currency pack and turns clicks and store
 * purchase events into UI changes. setCoinPacks first clears earlier buttons through emptyShop,
 * then adds a prefab per pack, names it "<amount>_<itemId>", and fills its icon, count and price
 * labels. That name sets the grid's sort order and gives the item id passed to ShopManager on
 * click. Store event handlers are attached in OnEnable and removed in OnDisable, and they show or
 * hide the processing window around a purchase, with a currency pack purchase also rebuilding the
 * grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopBuilder : Singleton<ShopBuilder> {

	public GameObject coinPuckPref;
	public UIGrid coinsGrid;
	public UIScrollView coinScrollView;
	public TweenRotation processTween;
	public GameObject processingWindow;

	/// <summary>
	/// Holds the pack buttons made by setCoinPacks so emptyShop can destroy them; grid children
	/// added any other way are not in this list.
	/// </summary>
	List<GameObject> coinGridList = new List<GameObject>();

	// Use this for initialization
	protected override void OnEnable () {
		base.OnEnable ();
		// Handlers are added only while enabled and removed in OnDisable, so a disabled instance
		// gets no store events.
		Soomla.Store.StoreEvents.OnItemPurchased += onItemPurchased;
		Soomla.Store.StoreEvents.OnItemPurchaseStarted += onPurchaseStarted;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled += onPurchaseCancelled;
	}

	protected override void OnDisable () {
		base.OnDisable ();
		Soomla.Store.StoreEvents.OnItemPurchased -= onItemPurchased;
		Soomla.Store.StoreEvents.OnItemPurchaseStarted -= onPurchaseStarted;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled -= onPurchaseCancelled;
	}

	void Start () {
		coinsGrid.sorting =  UIGrid.Sorting.Custom;
		// Sorts by the number before the first underscore in each child's name, so "500_a" comes
		// before "1000_b"; int.Parse throws if a child name does not start with digits.
		coinsGrid.onCustomSort = (Transform a, Transform b) => {
			return Comparer<int>.Default.Compare (int.Parse(a.name.Split("_".ToCharArray())[0]), int.Parse(b.name.Split("_".ToCharArray())[0]));
		};
		coinsGrid.Reposition ();
		coinScrollView.ResetPosition ();
	}
	
	public void setCoinPacks () {
		emptyShop ();

		for (int i = 0; i < Soomla.Store.StoreInfo.CurrencyPacks.Count; i++) {
			GameObject _coinPuck = NGUITools.AddChild (coinsGrid.gameObject, coinPuckPref);
			_coinPuck.GetComponent<UIEventListener> ().onClick += onBuyBtnClicked;
			// The amount prefix drives the custom sort, and the text after the first underscore is
			// the item id read back in onBuyBtnClicked.
			_coinPuck.name = Soomla.Store.StoreInfo.CurrencyPacks[i].CurrencyAmount + "_" + Soomla.Store.StoreInfo.CurrencyPacks[i].ItemId;
			coinGridList.Add (_coinPuck);
			UILabel[] _textLabels = _coinPuck.GetComponentsInChildren<UILabel>();
			_coinPuck.GetComponent<UIDragScrollView>().scrollView = coinScrollView;
			
			UISprite iconSprite = _coinPuck.GetComponent<Data>().GetItem<UISprite>("coinSprite");

			// Icons are chosen by list position, not by item: the first pack gets sprite "pack1",
			// the second "pack2".
			iconSprite.spriteName = "pack" + (i+1).ToString();
			iconSprite.MakePixelPerfect ();
			
			for (int j = 0; j < _textLabels.Length; j++) {
				if (_textLabels[j].gameObject.name == "count") {
					_textLabels[j].text = Soomla.Store.StoreInfo.CurrencyPacks[i].CurrencyAmount.ToString();
				} else if (_textLabels[j].gameObject.name == "price") {
					// The price comes from the pack's market item and uses the "C" currency format
					// of the current culture, so 0.99 shows as $0.99 under en-US.
					Soomla.Store.PurchaseWithMarket purchaseType = (Soomla.Store.StoreInfo.CurrencyPacks[i].PurchaseType as Soomla.Store.PurchaseWithMarket);
					Soomla.Store.MarketItem marketItem = purchaseType.MarketItem;
					_textLabels[j].text = marketItem.Price.ToString("C");
				}
			}

			coinsGrid.Reposition ();
			coinScrollView.ResetPosition ();
		}
		NGUITools.SetDirty (coinsGrid);
		NGUITools.SetDirty (coinScrollView);
	}

	public void emptyShop () {
		for (int i = 0; i < coinGridList.Count; i++) {
			NGUITools.Destroy (coinGridList[i].gameObject);
		}
		coinGridList.Clear ();
		coinsGrid.Reposition ();
		coinScrollView.ResetPosition ();
	}

	private void onBuyBtnClicked (GameObject btn) {
		// Splits on the first underscore only, so for the name "100_coins_small" the id passed on
		// is "coins_small", keeping underscores inside item ids.
		GetComponent<ShopManager>().onBuyBtnClicked (btn.name.Split("_".ToCharArray(), 2)[1]);
	}

	public void onItemPurchased (Soomla.Store.PurchasableVirtualItem obj, string payload) {
		// Only currency pack purchases hide the processing window and rebuild the grid; other
		// purchased items leave the window as it is.
		if (obj != null && obj is Soomla.Store.VirtualCurrencyPack) {
			Soomla.Store.PurchaseWithMarket purchaseType = obj.PurchaseType as Soomla.Store.PurchaseWithMarket;
			Debug.Log ("currencyCode: " + purchaseType.MarketItem.MarketCurrencyCode + "\nprice: " + purchaseType.MarketItem.Price + "\nid: " + purchaseType.MarketItem.ProductId + "\nwtf: " + purchaseType.MarketItem.MarketPriceAndCurrency);
			processingWindow.SetActive (false);
			Debug.Log ("onItemPurchased " + obj);
			setCoinPacks();
		}
	}

	void onPurchaseStarted(Soomla.Store.PurchasableVirtualItem obj) {
		// Hidden again on a currency pack purchase, on a market cancellation, or by hideWaitPanel.
		processingWindow.SetActive (true);
		Debug.Log("tween ----- " + processTween);
		processTween.PlayForward();
	}

	public void onPurchaseCancelled (Soomla.Store.PurchasableVirtualItem obj) {
		processingWindow.SetActive (false);
	}

	public void hideWaitPanel () {
		processingWindow.SetActive(false);
	}
}
