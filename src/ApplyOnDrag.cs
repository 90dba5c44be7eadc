/*
 * While an inventory item is being dragged, each move maps the item's position from the UI camera
 * into the world through viewport space. It then applies the item to the interactive logic under
 * that point when that logic's interactWith equals the item's name.
 */
using UnityEngine;

public class ApplyOnDrag : InventoryItem {
	public override void apply(Vector3 uiPoint, Vector3 worldPoint) {
		;
	}

	private void OnEnable() {
		GetComponent<UIDragDropEventTrigger>().DragDropMove += this.OnDragDropMove;
	}

	private void OnDisable() {
		GetComponent<UIDragDropEventTrigger>().DragDropMove -= this.OnDragDropMove;
	}

	private void OnDragDropMove(Vector3 pos) {
		Vector3 viewPort = uiCam.WorldToViewportPoint(this.transform.position);
		worldPoint = main.ViewportToWorldPoint(viewPort);
		
		Collider2D colls = Physics2D.OverlapPoint(worldPoint);
		// A collider with no InteractiveObjectLogic also falls through to the grid reposition,
		// while a logic whose interactWith differs does nothing.
		if (colls != null && colls.GetComponent<InteractiveObjectLogic>()) {
			InteractiveObjectLogic logic = colls.GetComponent<InteractiveObjectLogic>();
			if (logic.interactWith == this.itemName) {
				logic.Apply(this.itemName);
			}
		}
		else {
			Singleton<Inventory>.instance.reposition();
		}
	}
}
