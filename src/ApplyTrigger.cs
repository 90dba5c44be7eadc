using UnityEngine;

/// <summary>
/// Plain trigger: accepts its id and only raises OnApply (with the shared follow-up) for listeners.
/// </summary>
public class ApplyTrigger : InteractiveObjectLogic {
	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}
		return base.Apply(objectId);
	}
}
