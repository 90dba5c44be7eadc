/*
 * Runs the shop dialog: on enable it logs an open event, clears the coin packs and refills them
 * through the ShopBuilder singleton, and shows a coins bar with the soft currency balance, which
 * it updates from balance-change events until disabled. Buy requests come from ShopBuilder as item
 * ids and go straight to the store inventory. Restore sets a flag on LevelsUIManager before asking
 * the store to restore transactions.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {

	public GameObject hintsShop;
	public GameObject coinsBar;
	public GameObject coinsBtn;
	public GameObject levelsUIManager;

	public UILabel shopNameLbl;

	private string currentId;

	// Use this for initialization
	void OnEnable () {
		GA.API.Design.NewEvent("DialogOpen:Shop");
	
		// Checking HasInstance avoids the instance getter, which would search the scene and could
		// create a dummy object.
		if (Singleton<ShopBuilder>.HasInstance) {
			Singleton<ShopBuilder>.instance.emptyShop();
		}
		
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += onBalanceChanged;
		coinsBtn.GetComponent<UIButton>().isEnabled = false;

		onHintsBtnClicked ();

		if (Application.loadedLevelName == "LevelsScene") {
			coinsBar.SetActive(true);
			coinsBar.GetComponentInChildren<UILabel>().text = Soomla.Store.StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
		} else {
			// Outside LevelsScene the inspector reference is replaced by the first active UIPanel
			// object named "CoinsBar" found in the scene.
			UIPanel[] _panels = FindObjectsOfType<UIPanel>();
			for (int i = 0; i < _panels.Length; i++) {
				if (_panels[i].gameObject.name == "CoinsBar") {
					coinsBar = _panels[i].gameObject;
					coinsBar.SetActive(true);
					break;
				}
			}
		}
	}

	void OnDisable () {
		GA.API.Design.NewEvent("DialogClose:Shop");
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged -= onBalanceChanged;
		if (Application.loadedLevelName == "LevelsScene") {
			coinsBar.SetActive(false);
		} else if (FindObjectOfType<HintMenuManager>() == null || !FindObjectOfType<HintMenuManager>().gameObject.activeSelf) {
			if (FindObjectOfType<PuzzleHintManager>() == null || !FindObjectOfType<PuzzleHintManager>().gameObject.activeSelf) {
				coinsBar.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void onBalanceChanged (Soomla.Store.VirtualCurrency currency, int balance, int addedAmount) {
		if (currency.ID == PlayroomStoreAssets.SOFT_CURRENCY.ItemId) {
			if (coinsBar != null && coinsBar.activeSelf) {
				coinsBar.GetComponentInChildren<UILabel>().text = Soomla.Store.StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
			}
		}
	}

	public void onHintsBtnClicked () {
		coinsBtn.GetComponent<UIButton>().isEnabled = false;
		hintsShop.SetActive (true);
		shopNameLbl.text = "Coins";
		Singleton<ShopBuilder>.instance.setCoinPacks ();
	}

	public void onCloseBtnClicked () {
		gameObject.SetActive(false);
	}

	public void onRestoreBtnClicked () {
		levelsUIManager.GetComponent<LevelsUIManager>().restoreByBtn = true;
		Soomla.Store.SoomlaStore.RestoreTransactions ();
	}

	public void onBuyBtnClicked (string id) {
		currentId = id;
		buy (currentId);
	}

	void buy (string id) {
		Soomla.Store.StoreInventory.BuyItem (id);
	}
}
