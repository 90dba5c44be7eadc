/*
 * On a matching id, enables each listed component that is a MonoBehaviour or a Renderer and
 * ignores other component types. It then runs the shared apply steps and reports success.
 */
using UnityEngine;

public class EnableOnApply : InteractiveObjectLogic {
	public Component[] componentsToEnable;
	

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		foreach (Component comp in this.componentsToEnable) {
			if (comp is MonoBehaviour) {
				(comp as MonoBehaviour).enabled = true;
			}
			else if (comp is Renderer) {
				(comp as Renderer).enabled = true;
			}
		}

		base.Apply(objectId);

		return true;
	}
}
