using UnityEngine;
using System;

/// <summary>
/// Draggable pin: on drop it snaps to the collider under it (or back to pinStart) and reports where it went.
/// </summary>
[RequireComponent(typeof(Drag))]
public class Pin : MonoBehaviour {
	public event Action<Pin, Transform> OnPositionChanged;

	public Transform pinStart;

	void Awake () {
		// Without a start marker, the scene position becomes the start.
		if(pinStart == null) {
			pinStart = new GameObject(name + "Start").transform;
			pinStart.parent = transform.parent;
			pinStart.position = transform.position;
		}
		GetComponent<Drag>().OnDragEnd += onDragEnd;
	}

	void onDragEnd(Drag drag) {
		// The target is the collider under the pin whose centre is nearest. Other pins, and colliders
		// that also lie under pinStart (e.g. a background), are not targets.
		Transform target = pinStart;
		float best = float.MaxValue;
		Collider2D[] atStart = Physics2D.OverlapPointAll(pinStart.position);
		foreach(Collider2D col in Physics2D.OverlapPointAll(transform.position)) {
			if(col.GetComponent<Pin>() != null || Array.IndexOf(atStart, col) >= 0)
				continue;
			float dist = Vector2.Distance(transform.position, col.transform.position);
			if(dist < best) {
				best = dist;
				target = col.transform;
			}
		}
		setToPosition(target, true);
	}

	public void setToPosition(Transform target, bool raiseEvent) {
		transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
		if(raiseEvent && OnPositionChanged != null)
			OnPositionChanged(this, target);
	}
}
