/*
 * Shows lightRend while the controller's currentFloor is listed in darkFloors and hides it
 * otherwise. state remembers the last value applied, so enabled is written only when it changes.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class CharacterLamp : MonoBehaviour {
	public int[] darkFloors;
	public SpriteRenderer lightRend;

	CharacterController controller;
	/// <summary>
	/// Starts false, so the renderer is expected to start hidden.
	/// </summary>
	bool state;

	void Awake() {
		controller = GetComponent<CharacterController>();
	}

	void Start () {
	
	}

	void Update () {
		for(int i = 0; i < darkFloors.Length; i++) {
			if(controller.currentFloor == darkFloors[i]) {
				if(state == false) {
					lightRend.enabled = true;
					state = true;
				}
				return;
			}
		}

		if(state) {
			lightRend.enabled = false;
			state = false;
		}
	}
}
