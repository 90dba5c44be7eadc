using UnityEngine;
using System;

/// <summary>
/// The level task popup shown at level start; closing it hides it with its touch blocker and raises OnPopupClosed.
/// </summary>
public class TaskPopup : MonoBehaviour {
	public event Action OnPopupClosed;

	// Blocks touches on the level while the popup is up.
	public GameObject coll;

	void OnClick () {
		gameObject.SetActive(false);
		coll.SetActive(false);
		if(OnPopupClosed != null)
			OnPopupClosed();
	}
}
