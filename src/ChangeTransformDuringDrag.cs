/*
 * Reshapes a UI widget for the length of a drag. At drag start it saves the widget's local
 * rotation and size and applies the configured rotation and size; on release it restores both. The
 * handlers are attached to the drag trigger in OnEnable and detached in OnDisable.
 */
using UnityEngine;

public class ChangeTransformDuringDrag : MonoBehaviour {
	public Vector3 positionOffset;
	public Vector3 widgetRotation;
	public Vector2 widgetSize;

	private Vector3 initialPosition;
	private Vector3 initialRotation;
	private Vector2 initialSize;

	private UIWidget widget;

	private void Start() {
		// This is fetched in Start, after OnEnable has subscribed, and only the drag handlers use
		// it once a drag begins.
		this.widget = GetComponent<UIWidget>();
	}

	private void OnEnable() {
		GetComponent<UIDragDropEventTrigger>().DragDropStart += this.OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropMove += this.OnDragDropMove;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease += this.OnDragDropEnd;
	}

	private void OnDisable() {
		GetComponent<UIDragDropEventTrigger>().DragDropStart -= this.OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropMove -= this.OnDragDropMove;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease -= this.OnDragDropEnd;
	}

	private void OnDragDropStart() {
		this.initialRotation = transform.localEulerAngles;
		transform.localEulerAngles = this.widgetRotation;
		// Scale is not saved; it is set to one here and again on release.
		transform.localScale = Vector3.one;

		// localSize holds floats but width and height are ints, so the casts truncate: 120.7
		// becomes 120.
		this.initialSize = this.widget.localSize;
		this.widget.width = (int)this.widgetSize.x;
		this.widget.height = (int)this.widgetSize.y;
	}

	private void OnDragDropMove(Vector3 pos) {
	}

	private void OnDragDropEnd(GameObject surface) {
		transform.localEulerAngles = this.initialRotation;
		transform.localScale = Vector3.one;

		this.widget.width = (int)this.initialSize.x;
		this.widget.height = (int)this.initialSize.y;
	}
}
