/*
 * A singleton holding collected items as an ordered list of id and UI-object pairs shown in an
 * NGUI grid, plus value dictionaries keyed by item object. addToInventory plays a sound, loads the
 * item prefab by id, adds it to the grid, attaches any values, records it, makes it blink and
 * raises ItemCollected. ItemUsed and RemoveItem act on the first pair with a given id; ItemUsed
 * also raises ItemUsed and can keep the item. Changes end with reposition, which relays out the
 * grid and resets the scroll view.
 */
using UnityEngine;
using System.Collections;
using static Utils;
using System.Collections.Generic;

public class Inventory : Singleton<Inventory> {
	public UIGrid grid;
	public UIScrollView scrollView;
	public GameObject lastUsedItem;

	public List<Pair<string, GameObject>> inventory = new List<Pair<string, GameObject>>();
	public Dictionary<GameObject, Dict> inventoryValues = new Dictionary<GameObject, Dict>();
	private int addedCount;

	private void Start() {
		UIStretch containerStretch = scrollView.transform.parent.GetComponent<UIStretch>();
		// Only the horizontal stretch comes from the ratio config; the container's vertical
		// stretch is kept.
		containerStretch.relativeSize = new Vector2(GameConfig.instance.ratioConfig.Get<float>("inventory_container_stretch"), containerStretch.relativeSize.y);
		grid.cellWidth = GameConfig.instance.ratioConfig.Get<float>("inventory_grid_cell_width");
		grid.repositionNow = true;
	}


	private void Update() {
	}

	public void DragReleased(InventoryItem usable, Vector3 worldPoint) {
	}

	public void ItemInteract(InteractWith usable, Vector3 worldPoint) {
		usable.transform.parent = transform;
		NGUITools.MarkParentAsChanged(usable.gameObject);
	}

	public void ItemUsed(string itemId, ItemUsedType useType, bool removeFromInventory = true) {
		// This is a linear search, so when several entries share an id only the first is affected.
		int objectIndex = -1;
		for (int i = 0; i < inventory.Count; i++) {
			if (inventory[i].Key == itemId) {
				objectIndex = i;
				break;
			}
		}

		if (objectIndex != -1) {
			// fixPosition is cleared even when the item stays in the inventory.
			inventory[objectIndex].Value.GetComponent<InventoryItem>().fixPosition = false;

			if (removeFromInventory) {
				Destroy(inventory[objectIndex].Value);
				inventory.RemoveAt(objectIndex);
			}

			GameEvents.ItemUsed(itemId, useType);
		}

		// The grid is repositioned even when no item matched.
		this.reposition();
	}

	public void RemoveItem(string itemId) {
		int objectIndex = -1;
		for (int i = 0; i < inventory.Count; i++) {
			if (inventory[i].Key == itemId) {
				objectIndex = i;
				break;
			}
		}

		if (objectIndex != -1) {
			inventory[objectIndex].Value.GetComponent<InventoryItem>().fixPosition = false;
			Destroy(inventory[objectIndex].Value);

			// Destroy is deferred, so the object is still valid as a dictionary key here.
			if (this.inventoryValues.ContainsKey(inventory[objectIndex].Value)) {
				this.inventoryValues.Remove(inventory[objectIndex].Value);
			}
		
			inventory.RemoveAt(objectIndex);
		}

		// The reposition waits 0.1 s, by which point the deferred Destroy has taken the item out
		// of the grid.
		Invoke("reposition", 0.1f);
	}

	public void addToInventory(string itemId, Dict values = null, bool isCombine = false) {
        if (isCombine) {
            Singleton<AudioManager>.instance.playSound("CombineItems", 1);
        } else {
            Singleton<AudioManager>.instance.playSound("addtonew", 1);
        }
		// The id must name a prefab under a Resources/Inventory folder.
		GameObject prefab = Resources.Load<GameObject>("Inventory/" + itemId);

		var newItem = NGUITools.AddChild(grid.gameObject, prefab);
		newItem.transform.rotation = prefab.transform.rotation;
		grid.AddChild(newItem.transform);

		// Values are attached only when the dictionary has at least one key. A null or empty
		// dictionary leaves no InventoryItemValues component.
		if (values != null && values.Keys.Count > 0) {
			var itemValue = newItem.AddComponent<InventoryItemValues>();
			itemValue.values = values;

			this.inventoryValues.Add(newItem, values);

			if (values.HasKey("description")) {
				newItem.GetComponent<InventoryItemDescriptor>().description = values.GetItem<string>("description");
			}

			// An inventoryItemId value renames the item. The prefab id is stored as
			// originalItemId, and the new id is used for the list entry, every InventoryItem on
			// the object and ItemCollected. Prefab A with inventoryItemId B is listed under B.
			if (values.HasKey("inventoryItemId")) {
				values.SetOrAdd("originalItemId", itemId);
				
				itemId = values.GetItem<string>("inventoryItemId");

				var items = newItem.GetComponents<InventoryItem>();
				foreach (var item in items) {
					item.itemName = values.GetItem<string>("inventoryItemId");
				}
			}
		}

		inventory.Add(new Utils.Pair<string, GameObject>(itemId, newItem));
		// The running, zero-padded count prefix keeps items sorted by the order they were added.
		newItem.name = (++addedCount).ToString("D3") + "-" + newItem.name;

		StartCoroutine(blinkNewItem(newItem));

		reposition();
		GameEvents.ItemCollected(itemId);
	}

	private IEnumerator blinkNewItem(GameObject item) {
		// Pulses alpha toward 0.4 and back every 0.2 s for one second, then restores full alpha
		// and removes the tween. The null check covers an item destroyed in the meantime.
		var tween = TweenAlpha.Begin(item, 0.2f, 0.4f);
		tween.style = UITweener.Style.PingPong;

		yield return new WaitForSeconds(1f);

		if (item != null) {
			item.GetComponent<UIBasicSprite>().alpha = 1f;
			Destroy(tween);
		}
	}

	/// <summary>
	/// Returns the first object stored under this id, or null when there is none.
	/// </summary>
	public GameObject getItemById(string itemId) {
		foreach (var pair in this.inventory) {
			if (pair.Key == itemId) {
				return pair.Value;
			}
		}

		return null;
	}

	public void reposition() {
		grid.repositionNow = true;
		scrollView.ResetPosition();
	}

	public void repositionInNextFrame() {
		StartCoroutine(_repositionInNextFrame());
	}

	/// <summary>
	/// Waits until the end of the current frame before repositioning.
	/// </summary>
	private IEnumerator _repositionInNextFrame() {
		yield return new WaitForEndOfFrame();
		reposition();
	}
}
