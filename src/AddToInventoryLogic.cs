using UnityEngine;

/// <summary>
/// Puts an item into the inventory when its id is applied (a tap by default). With keepOne it refuses
/// while the item is already held, so the object shows "I already have one" instead.
/// </summary>
public class AddToInventoryLogic : InteractiveObjectLogic {
	[InventoryItemId]
	public string objectToAdd;
	public Dict valuesToPass;
	public bool keepOne;
	// Lets HintParticleEmmiter pick this spot for the idle sparkle.
	public bool enableHint = true;

	public override bool CanApply(string objectId) {
		return base.CanApply(objectId) && !(this.keepOne && Singleton<Inventory>.instance.getItemById(this.objectToAdd) != null);
	}

	public override bool Apply(string objectId) {
		if (!CanApply(objectId)) {
			return false;
		}

		Singleton<Inventory>.instance.addToInventory(this.objectToAdd, this.valuesToPass);
		return base.Apply(objectId);
	}
}
