/*
 * Reacts to the first collision with the Ground or Interactive layer: it plays the wind-up sound,
 * pushes the body sideways once by force and mirrors it to face that way.
 */
using UnityEngine;

public class MechanicalMouseBehaviour : MonoBehaviour {
	public float force;
	private bool grounded = false;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (!grounded) {
			if (collision.gameObject.layer == LayerMask.NameToLayer("Ground") 
			    || collision.gameObject.layer == LayerMask.NameToLayer("Interactive")) {
				move();
				// Set even when force is 0, so the mouse never tries to move again.
				grounded = true;
			}
		}
	}

	private void move() {
		if (force == 0) return;
		Singleton<AudioManager>.instance.playSound("windupmouse", 1f);
		rigidbody2D.AddForce(Vector3.right * force);
		flip();
	}

	private void flip() {
		Vector3 newScale = transform.localScale;
		// Negative force gives a negative x scale; any other force keeps it positive.
		newScale.x = Mathf.Abs(newScale.x) * (force < 0 ? -1 : 1);
		transform.localScale = newScale;
	}

}
