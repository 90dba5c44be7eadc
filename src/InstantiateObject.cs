/*
 * On a matching id, spawns the prefab unrotated at the position transform and runs the shared
 * apply. With no prefab it returns false first.
 */
using UnityEngine;

public class InstantiateObject : InteractiveObjectLogic {
	public Transform prefab;
	public Transform position;

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		if (prefab == null) {
			return false;
		}

		Object.Instantiate(prefab, position.position, Quaternion.identity);

		return base.Apply(objectId);
	}
}
