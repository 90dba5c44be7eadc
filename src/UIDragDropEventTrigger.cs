using UnityEngine;
using System;

/// <summary>
/// Drag and drop of an inventory icon, driven by NGUI's touch messages and reported as events
/// (handlers run in subscription order). The release reports the surface under the pointer.
/// </summary>
public class UIDragDropEventTrigger : MonoBehaviour {
	/// <summary>
	/// The dropped icon, set while DragDropRelease runs.
	/// </summary>
	public static UIDragDropEventTrigger current;

	public event Action DragDropStart;
	public event Action<Vector3> DragDropMove;
	public event Action<GameObject> DragDropRelease;

	private bool dragging;

	private void OnDragStart() {
		// A disabled trigger (e.g. task bar icons) cannot be dragged.
		if (!this.enabled) {
			return;
		}
		this.dragging = true;
		// The icon's collider is off while dragged so the pointer hovers what lies beneath it.
		collider.enabled = false;

		if (DragDropStart != null) {
			DragDropStart();
		}
	}

	/// <summary>
	/// The icon follows the pointer: NGUI's screen delta is turned into a GUI world offset.
	/// </summary>
	private void OnDrag(Vector2 delta) {
		if (!this.dragging) {
			return;
		}
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		Vector3 move = cam.ScreenToWorldPoint(delta) - cam.ScreenToWorldPoint(Vector3.zero);
		move.z = 0f;
		transform.position += move;

		if (DragDropMove != null) {
			DragDropMove(transform.position);
		}
	}

	private void OnDragEnd() {
		release();
	}

	/// <summary>
	/// NGUI sends OnDragEnd before the press ends; this only finishes a drag left open.
	/// </summary>
	private void OnPress(bool pressed) {
		if (!pressed) {
			release();
		}
	}

	private void release() {
		if (!this.dragging) {
			return;
		}
		this.dragging = false;

		GameObject surface = UICamera.hoveredObject;
		// Back on before the handlers, which look for the dropped icon itself (Combine).
		collider.enabled = true;

		current = this;
		if (DragDropRelease != null) {
			DragDropRelease(surface);
		}
		current = null;
	}
}
