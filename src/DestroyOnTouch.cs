using UnityEngine;

/// <summary>
/// A tap outside the GUI removes this object; when it is the zoomed object the zoom is closed through
/// the container, so the puzzle state is saved.
/// </summary>
public class DestroyOnTouch : MonoBehaviour {
	private void OnMouseDown() {
		if (!this.enabled || !TouchCollider.inFreePoint(Input.mousePosition)) {
			return;
		}

		ZoomObjectContainer container = Singleton<ZoomObjectContainer>.instance;
		if (container.zoomedObject == gameObject) {
			container.DestroyContainedObject();
		}
		else {
			Destroy(gameObject);
		}
	}
}
