using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// Level-select scene manager: a click on a level button starts its level, opens its unlock popup or
/// buys it from the store. restoreByBtn marks a purchase restore the player asked for with the
/// restore button.
/// </summary>
public class LevelsUIManager : MonoBehaviour {
	public bool restoreByBtn;
	public GameObject refillPopup;
	public GameObject keyPrefab;
	List<LevelCompleted> levels = new List<LevelCompleted>();

	// A level button holds its LevelCompleted on a child, whose mark shows only when completed.
	void Start() {
		foreach (UIButton button in FindObjectsOfType<UIButton>()) {
			foreach (LevelCompleted level in button.gameObject.GetComponentsInChildren<LevelCompleted>(true)) {
				levels.Add(level);
				EventDelegate.Add(button.onClick, () => startLevel(level));
			}
		}
		StoreEvents.OnItemPurchased += onItemPurchased;
	}

	void OnDestroy() {
		StoreEvents.OnItemPurchased -= onItemPurchased;
	}

	// A paid level not bought yet goes to the store; other levels open as the end popup's Next does.
	void startLevel(LevelCompleted level) {
		if (level.IsPaidLevel && StoreInventory.GetItemBalance(level.paidLevelId) == 0) {
			StoreInventory.BuyItem(level.paidLevelId);
			return;
		}
		string levelName = level.levelName.Substring("Level".Length);
		int levelCost = LevelHintsData.GetLevelCost(levelName);
		if (levelCost == 0 || UserData.instance.GetLevelState(level.levelName) != LevelState.Locked) {
			GameEndPopup.LoadLevel(levelName);
		} else {
			GameEndPopup.ShowUnlockPopup(levelName, levelCost, keyPrefab, refillPopup);
		}
	}

	void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		foreach (LevelCompleted level in levels) {
			if (level.paidLevelId == pvi.ItemId) {
				level.IsPaidLevel = false;
			}
		}
	}
}
