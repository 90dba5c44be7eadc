using UnityEngine;
using System;

/// <summary>
/// Mouse drag of a world sprite in the plane Z. Besides its events it sends the "OnDragStart" and
/// "OnDragEnd" messages to its object, like CDrag. With restrictOneAxis the axis is chosen by the
/// first movement: restrictX (vertical drag) or restrictY (horizontal drag) is set and
/// "OnDragRestricted" is sent.
/// </summary>
public class Drag : MonoBehaviour {
	public event Action<Drag> OnDragStart;
	public event Action<Drag> OnDragEnd;

	/// <summary>
	/// Cleared to stop the current drag (e.g. the maze key hit a wall); the next press allows
	/// dragging again.
	/// </summary>
	public bool canDrag = true;

	// Lock the x / y coordinate while dragging.
	public bool restrictX;
	public bool restrictY;
	public bool restrictOneAxis;

	private const float axisThreshold = 0.05f;

	private float z;
	private bool zSet;
	private bool dragging;
	private bool axisChosen;
	private Vector3 grabOffset;
	private Vector3 startPos;

	/// <summary>
	/// Depth kept while dragging; it is the object's own z unless set for the current drag (HexagonSwap
	/// sets it on press).
	/// </summary>
	public float Z {
		get { return this.zSet ? this.z : transform.position.z; }
		set { this.z = value; this.zSet = true; }
	}

	private Vector3 pointer() {
		Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		point.z = this.Z;
		return point;
	}

	private void OnMouseDown() {
		if (!this.enabled) {
			return;
		}
		this.canDrag = true;
		this.dragging = true;
		if (!this.zSet) {
			this.Z = transform.position.z;
		}
		this.startPos = transform.position;
		this.grabOffset = transform.position - pointer();
		this.grabOffset.z = 0f;

		if (this.restrictOneAxis) {
			this.restrictX = false;
			this.restrictY = false;
			this.axisChosen = false;
		}

		if (OnDragStart != null) {
			OnDragStart(this);
		}
		SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
	}

	private void OnMouseDrag() {
		if (!this.enabled || !this.dragging || !this.canDrag) {
			return;
		}
		Vector3 target = pointer() + this.grabOffset;

		if (this.restrictOneAxis && !this.axisChosen) {
			Vector3 moved = target - this.startPos;
			if (Mathf.Abs(moved.x) < axisThreshold && Mathf.Abs(moved.y) < axisThreshold) {
				return;
			}
			this.axisChosen = true;
			if (Mathf.Abs(moved.y) > Mathf.Abs(moved.x)) {
				this.restrictX = true;
			}
			else {
				this.restrictY = true;
			}
			SendMessage("OnDragRestricted", SendMessageOptions.DontRequireReceiver);
		}

		if (this.restrictX) {
			target.x = transform.position.x;
		}
		if (this.restrictY) {
			target.y = transform.position.y;
		}
		target.z = this.Z;
		transform.position = target;
	}

	private void OnMouseUp() {
		if (!this.dragging) {
			return;
		}
		this.dragging = false;
		this.zSet = false;

		if (OnDragEnd != null) {
			OnDragEnd(this);
		}
		SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
	}
}
