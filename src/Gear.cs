/*
 * Gear that spins about its z axis at speed degrees per second while isRotating is set, and raises
 * OnGearEnabled each time its object is enabled.
 */
using UnityEngine;

public class Gear : MonoBehaviour {

	public float speed;
	
	public bool isRotating;

	// Update is called once per frame
	void Update () {
		if (isRotating) {
			transform.Rotate(Vector3.forward, speed * Time.deltaTime);
		}
	}
	
	public event System.Action<Gear> OnGearEnabled;
	
	void OnEnable() {
		if (OnGearEnabled != null) {
			OnGearEnabled(this);
		}
	}
}
