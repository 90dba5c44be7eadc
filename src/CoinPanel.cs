/*
 * Shows the soft-currency balance in a label: it is read 2 seconds after start and again on each
 * balance change for that currency. The handler is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class CoinPanel : MonoBehaviour {
	public UILabel textLabel;

	IEnumerator Start() {
		yield return new WaitForSeconds(2f);
		textLabel.text = StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
	}

	void OnEnable () {
		StoreEvents.OnCurrencyBalanceChanged += onBalanceChanged;
	}
	
	void OnDisable () {
		StoreEvents.OnCurrencyBalanceChanged -= onBalanceChanged;
	}

	void Update () {
	
	}

	void onBalanceChanged (VirtualCurrency currency, int balance, int addedAmount)
	{
		// Other currencies are ignored, and the label reads the balance from StoreInventory rather
		// than from the event's argument.
		if (currency.ID == PlayroomStoreAssets.SOFT_CURRENCY.ItemId) {
			textLabel.text = StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
		}
	}
}
