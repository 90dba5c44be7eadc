/*
 * On a matching id, removes objectToRemove from the inventory, which need not be the id that
 * triggered it, then runs the shared apply steps.
 */
using UnityEngine;

public class RemoveFromInventory : InteractiveObjectLogic {
	public string objectToRemove;

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		Singleton<Inventory>.instance.RemoveItem(this.objectToRemove);

		base.Apply(objectId);
		return true;
	}
}
