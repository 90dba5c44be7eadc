/*
 * Shows the balance of one store currency or good, whose id is set in id, in the sibling UILabel
 * using format, so format "x{0}" with balance 7 shows "x7". Start reads the current balance. After
 * that, while enabled, balance-change events with a matching id update the label, and each update
 * restarts every UITweener on the object.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ShowVGCount : MonoBehaviour {

	public string id;
	public string format = "{0}";
	
	void Start () {
		SetBalance(Soomla.Store.StoreInventory.GetItemBalance(id), 0);
	}

	void OnEnable() {
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		Soomla.Store.StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
	}

	void OnDisable() {
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
		Soomla.Store.StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
	}



	private void onCurrencyBalanceChanged(Soomla.Store.VirtualCurrency currency, int balance, int addedAmount) {
		onVirtualGoodBalanceChanged(currency.ItemId, balance, addedAmount);
	}
	
	private void onGoodBalanceChanged(Soomla.Store.VirtualGood good, int balance, int addedAmount) {
		onVirtualGoodBalanceChanged(good.ItemId, balance, addedAmount);
	}

	private void onVirtualGoodBalanceChanged(string id, int balance, int addedAmount) {
		if (this.id == id) {
			SetBalance(balance, addedAmount);
		}
	}

	private void SetBalance(int balance, int addedAmount = 0) {
		GetComponent<UILabel>().text = string.Format(format, balance);
		UITweener[] _tweens = GetComponents<UITweener>();

		foreach (UITweener tween in _tweens) {
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	// Update is called once per frame
	void Update () {
		// Pressing R shows a fixed balance of 1500 and leaves the store unchanged.
		if (Input.GetKeyDown(KeyCode.R)) {
			SetBalance(1500, 0);
		}
	}
}
