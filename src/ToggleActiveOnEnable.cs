/*
 * Acts when enabled rather than through Apply. Objects and components in the activate lists are
 * switched on and those in the deactivate lists off, or the reverse when inverse is set. It then
 * destroys or disables itself per OneTime and disableSelfAfterApply. Unlike the base Apply, it
 * neither enables chained logics nor raises OnApply, and it does not call the base OnEnable.
 */
using UnityEngine;

public class ToggleActiveOnEnable : InteractiveObjectLogic {

	public GameObject[] activate;
	public GameObject[] deactivate;
	public Component[] activateComponent;
	public Component[] deactivateComponent;
	public bool inverse = false;
	public bool inverseAfterApply = false;

	protected override void OnEnable() {
		bool toggle = !inverse;
		bool otherValue = !toggle;
		for (int i = 0; i < this.activate.Length; i++) {
			// Null entries are skipped in all four lists.
			if (this.activate[i] != null) {
				this.activate[i].SetActive(toggle);
			}
		}

		for (int i = 0; i < this.deactivate.Length; i++) {
			if (this.deactivate[i] != null) {
				this.deactivate[i].SetActive(otherValue);
			}
		}

		for (int i = 0; i < this.activateComponent.Length; i++) {
			if (this.activateComponent[i] == null) {
				continue;
			}

			// Renderer and 3D Collider are not Behaviours, so each needs its own branch. Anything
			// else, including 2D colliders, is handled as a Behaviour.
			if (this.activateComponent[i] is Renderer) {
				(this.activateComponent[i] as Renderer).enabled = toggle;
			}
			else if (this.activateComponent[i] is Collider) {
				(this.activateComponent[i] as Collider).enabled = toggle;
			}
			else {
				(this.activateComponent[i] as Behaviour).enabled = toggle;
			}
		}

		for (int i = 0; i < this.deactivateComponent.Length; i++) {
			if (this.deactivateComponent[i] == null) {
				continue;
			}

			if (this.deactivateComponent[i] is Renderer) {
				(this.deactivateComponent[i] as Renderer).enabled = otherValue;
			}
			else if (this.deactivateComponent[i] is Collider) {
				(this.deactivateComponent[i] as Collider).enabled = otherValue;
			}
			else {
				(this.deactivateComponent[i] as Behaviour).enabled = otherValue;
			}
		}

		if (this.inverseAfterApply) {
			this.inverse = !this.inverse;
		}

		// With OneTime at its default of true this runs once, so flipping inverse matters only
		// when OneTime is off.
		if (this.OneTime) {
			Destroy(this);
		}

		if (this.disableSelfAfterApply) {
			this.enabled = false;
		}
	}
}
