/*
 * Rotates the object by rotateDelta degrees about Z on a tap: a press and release less than 0.5
 * seconds of real time and less than a twentieth of the screen width apart.
 */
using UnityEngine;

public class TapRotate : MonoBehaviour {

	public float rotateDelta = 0;

	private float mouseDownTime = 0;
	private Vector3 mouseDownPosition = new Vector3();

	[HideInInspector]
	public bool canRotate = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown () {
		canRotate = true;
		mouseDownTime = Time.realtimeSinceStartup;
		mouseDownPosition = Input.mousePosition;
	}

	void OnMouseUp() {
		// On a 1080-pixel-wide screen the distance limit is 54 pixels; canRotate is public, so
		// clearing it between press and release cancels the tap, and each press sets it back.
		if (canRotate && (Time.realtimeSinceStartup - mouseDownTime) < 0.5f && 
		    (Vector3.Distance(Input.mousePosition, mouseDownPosition)) < Screen.width / 20f ) {
			rotate ();
			mouseDownTime = Time.realtimeSinceStartup;
			mouseDownPosition = Input.mousePosition;
		}
	}

	void rotate () {
		transform.Rotate (0, 0, rotateDelta);
	}
}
