using UnityEngine;

/// <summary>
/// Removes its object once its id is applied; listeners of OnApply still see it (Destroy is deferred).
/// </summary>
public class DestroyOnApply : InteractiveObjectLogic {
	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}
		base.Apply(objectId);
		Destroy(gameObject);
		return true;
	}
}
