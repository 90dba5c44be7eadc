/*
 * Runs the item hint menu. Each time it is enabled it builds a grid of the held inventory items
 * that have hint data, selects one, and shows the coin balance. Disabling destroys that grid, so
 * every opening starts fresh. enter marks the selected entry and shows its hint if bought, or its
 * price if not. A purchase goes through onShowHintBtnPressed, which opens the confirm popup or the
 * shop depending on the soft currency balance. onBuyBtnPressed then takes the coins, marks the
 * hint bought and saves the data.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class HintMenuManager : MonoBehaviour {
	public UIGrid grid;
	public UITexture itemPref;
	public UIButton showHintBtn;
	public GameObject popup;
	public GameObject coinsBar;
	public UIButton buyBtn;
	public UIButton cancelBtn;
	/// <summary>
	/// HintButton sets isDraged and dragedItemId before it activates this menu. OnEnable uses them
	/// to preselect the dropped item, and OnDisable clears isDraged.
	/// </summary>
	public bool isDraged;
	public string dragedItemId;
	public LevelHintsData data;

	public UILabel hintText;
	public UILabel hintPrice;

	public GameObject shop;

	private string hintToShow;
	private HintData hintData;
	private bool empty;

	/// <summary>
	/// inventoryItems maps each item id to its grid object, and each grid object is named with that
	/// id, so enter can look up a clicked object by go.name.
	/// </summary>
	private Dictionary<string, GameObject> inventoryItems = new Dictionary<string, GameObject> ();
	private List<UIEventListener> gridItems = new List<UIEventListener>();
	private UIButton currentItem;

	void Awake() {
		data = LevelHintsData.GetDataForCurrentLevel();
	}


	void Update(){
	}

	void OnEnable() {
		GA.API.Design.NewEvent("DialogOpen:ItemHintMenu");
		StoreEvents.OnCurrencyBalanceChanged += onBalanceChanged;
		empty = false;
		coinsBar.SetActive (true);
		coinsBar.GetComponentInChildren<UILabel> ().text = StoreInventory.GetItemBalance (PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString ();
		// Only items with hint data get an entry, and setParameters skips ids that are already
		// present.
		for (int i = 0; i < Inventory.instance.inventory.Count; i++) {
			if (data.getItemHintData (Inventory.instance.inventory[i].Key) != null) {
				setParameters (i);
			}
		}
		grid.repositionNow = true;
		if (gridItems.Count == 0) {
			showHintBtn.gameObject.SetActive(false);
			empty = true;
		}
		// Selection order: the dragged item if it has a hint, then the zoomed object if it has a
		// hint, then the first grid entry.
		if (!empty) {
			if (!isDraged || !inventoryItems.ContainsKey(dragedItemId)) {
				// enter looks its id up in inventoryItems, so the zoomed object's objName must
				// also be a held item that has a grid entry.
				if (ZoomObjectContainer.instance.zoomedObject != null && data.getItemHintData(ZoomObjectContainer.instance.zoomedObject.GetComponent<ZoomedObject>().objName) != null) {
						enter (ZoomObjectContainer.instance.zoomedObject.GetComponent<ZoomedObject>().objName);
				} else {
					enter(gridItems[0].gameObject.name);
				}
			} else {
				enter(dragedItemId);
			}
			for (int i = 0; i < gridItems.Count; i++) {
				// Handlers are added to grid objects created during this opening, so one click
				// calls enter once.
				gridItems[i].onClick += onItemClicked;
			}
		}

		ShopButton.instance.gameObject.SetActive(true);
	}

	void OnDisable() {
		GA.API.Design.NewEvent("DialogClose:ItemHintMenu");
		StoreEvents.OnCurrencyBalanceChanged -= onBalanceChanged;
		isDraged = false;
		coinsBar.SetActive (false);
		// The grid objects are destroyed and both collections cleared, so the next OnEnable
		// rebuilds from the current inventory.
		for (int i = 0; i < gridItems.Count; i ++) {
			Destroy (gridItems[i].gameObject);
		}
		gridItems.Clear ();
		inventoryItems.Clear ();

		ShopButton.instance.gameObject.SetActive(false);
	}

	void setParameters (int i) {
		if (inventoryItems.ContainsKey (Inventory.instance.inventory[i].Key)) {
			return;
		}
		var item = NGUITools.AddChild (grid.gameObject, itemPref.gameObject);
		item.GetComponent<UITexture> ().mainTexture = Inventory.instance.inventory[i].Value.GetComponent<UITexture> ().mainTexture;
		item.GetComponent<UITexture> ().height = Inventory.instance.inventory[i].Value.GetComponent<UITexture> ().height;
		item.GetComponent<UITexture> ().width = Inventory.instance.inventory[i].Value.GetComponent<UITexture> ().width;
		// Depth 4 and the scroll view link make the entry draw and scroll inside the grid.
		item.GetComponent<UITexture>().depth = 4;
		item.GetComponent<UIDragScrollView>().scrollView = grid.GetComponentInParent<UIScrollView>();
		item.name = Inventory.instance.inventory [i].Key;
		inventoryItems.Add (Inventory.instance.inventory[i].Key, item);
		gridItems.Add(item.GetComponent<UIEventListener>());
		grid.Reposition();
	}

	void onItemClicked(GameObject go) {
		enter (go.name);
	}
	
	public void enter(string id) {
		hintText.text = string.Empty;
		showHintBtn.gameObject.SetActive(true);
		// The previous selection is re-enabled and its marker hidden. An entry from an earlier
		// opening has been destroyed, which Unity's null comparison treats as null, so it is
		// skipped.
		if (currentItem != null) {
			currentItem.isEnabled = true;
			currentItem.GetComponentInChildren<UISprite>().gameObject.SetActive(false);
		}
		currentItem = inventoryItems[id].GetComponent<UIButton>();
		// The selected entry is disabled so it can't be clicked again, and its "Sprite" child is
		// shown as a marker.
		currentItem.isEnabled = false;
		currentItem.transform.FindChild ("Sprite").gameObject.SetActive(true);
		hintData = data.getItemHintData(id);
		if (hintData == null) {
			return;
		}
		hintToShow = Localization.Get(hintData.localizationId);
		if (hintData.bought) {
			showHint();
			hintPrice.text = string.Empty;
		} else {
			// The price shown comes from the GameConfig key "itemHintPrice", with hintData.price
			// as the fallback. The purchase later parses and charges this label text.
			hintPrice.text = GameConfig.instance.Get<string>("itemHintPrice", hintData.price.ToString());
		}
	}

	void onBalanceChanged (Soomla.Store.VirtualCurrency currency, int balance, int addedAmount)
	{
		// Only soft currency changes update the label, and only while the coins bar is showing.
		if (currency.ID == PlayroomStoreAssets.SOFT_CURRENCY.ItemId && coinsBar != null && coinsBar.activeSelf) {
			coinsBar.GetComponentInChildren<UILabel>().text = StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
		}
	}

	public void onShowHintBtnPressed() {
		if (hintData == null) {
			return;
		}
		if (!hintData.bought) {
			// The label text is parsed as an int, and non-numeric text throws. With enough balance
			// the confirm popup opens; otherwise the shop opens.
			if (StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId) >= int.Parse(hintPrice.text)) {
				popup.SetActive(true);
				GA.API.Design.NewEvent("DialogOpen:BuyItemHintConfirm");
			}
			else {
				shop.SetActive(true);
				Debug.Log("NOT ENOUGH MONEY");
			}
		} else {
			showHint();
		}
	}

	public void onCloseBtnPressed() {
		gameObject.SetActive(false);
	}

	public void onBuyBtnPressed() {
		GA.API.Business.NewEvent("Purchase:Virtual:Hint:" + hintData.ID, PlayroomStoreAssets.SOFT_CURRENCY.ItemId, hintData.price);
		// The coins taken are the parsed label price, while the analytics event above reports
		// hintData.price. bought is set before save, so the stored data includes the purchase.
		StoreInventory.TakeItem(PlayroomStoreAssets.SOFT_CURRENCY.ItemId, int.Parse(hintPrice.text));
		hintData.bought = true;
		data.save();
		popup.SetActive(false);
		showHint();
		GA.API.Design.NewEvent("DialogClose:BuyItemHintConfirm:Buy");
	}

	public void onCancelBtnPressed() {
		popup.SetActive(false);
		GA.API.Design.NewEvent("DialogClose:BuyItemHintConfirm:Cancel");
	}

	public void showHint() {
		showHintBtn.gameObject.SetActive(false);
		hintText.text = hintToShow;
	}
}
