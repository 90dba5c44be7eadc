/*
 * On a matching id, sets the target, the extra objects and the extra components all active or
 * enabled according to the enable flag. It then runs the shared apply steps and returns their
 * result.
 */
using UnityEngine;

public class EnableObject : InteractiveObjectLogic {
	public GameObject target;
	public bool enable = true;
	public GameObject[] additionalObjects = new GameObject[0];
	public Behaviour[] additionalComponents = new Behaviour[0];


	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		// A null target is skipped.
		if (this.target != null) {
			this.target.SetActive(this.enable);
		}

		for (int i = 0; i < this.additionalObjects.Length; i++ ) {
			this.additionalObjects[i].SetActive(this.enable);
		}

		for (int i = 0; i < this.additionalComponents.Length; i++ ) {
			this.additionalComponents[i].enabled = this.enable;
		}

		
		return base.Apply(objectId);
	}

	public override bool CanApply(string objectId) {
		return base.CanApply(objectId);
	}
}
