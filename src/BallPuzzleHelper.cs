using UnityEngine;

/// <summary>
/// Keeps a thrown ball of BallMovingPuzzle sliding along its axis; what it runs into stops it, a hole (a trigger) takes it.
/// </summary>
public class BallPuzzleHelper : MonoBehaviour {
	public Vector2 velocity;
	public bool waiting;

	void Update () {
		// The body moves the ball; this only keeps it at the thrown speed on its axis once the puzzle has released it.
		if(!waiting && velocity != Vector2.zero)
			rigidbody2D.velocity = velocity;
	}

	void OnCollisionEnter2D(Collision2D col) {
		// While waiting the ball is still being thrown: touching its neighbours then does not stop it.
		if(!waiting)
			stop();
	}

	void OnTriggerEnter2D(Collider2D hole) {
		stop();
		GetComponentInParent<BallMovingPuzzle>().OnBallInHall(gameObject, hole.gameObject);
	}

	void stop() {
		velocity = Vector2.zero;
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.isKinematic = true;
	}
}
