using UnityEngine;
using System;

/// <summary>
/// Holds the one zoomed object (puzzle, UI puzzle bridge or inspected item) as a child and tells
/// listeners when something is zoomed or closed.
/// </summary>
public class ZoomObjectContainer : Singleton<ZoomObjectContainer> {
	public event Action<GameObject> OnObjectZoomed;
	public event Action<GameObject> OnObjectDestroyed;

	private GameObject _zoomedObject;

	/// <summary>
	/// Null when nothing is zoomed. Setting it raises OnObjectZoomed at once.
	/// </summary>
	public GameObject zoomedObject {
		get {
			return _zoomedObject;
		}
		set {
			_zoomedObject = value;
			if (OnObjectZoomed != null) {
				OnObjectZoomed(value);
			}
		}
	}

	/// <summary>
	/// Closes the zoomed object: the slot is emptied first, listeners get the still living object,
	/// then it is destroyed. Does nothing when nothing is zoomed.
	/// </summary>
	public void DestroyContainedObject() {
		GameObject obj = _zoomedObject;
		_zoomedObject = null;
		if (obj == null) {
			return;
		}

		if (OnObjectDestroyed != null) {
			OnObjectDestroyed(obj);
		}

		Destroy(obj);
	}
}
