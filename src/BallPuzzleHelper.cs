using UnityEngine;

/// <summary>
/// Slides a thrown ball of BallMovingPuzzle along its axis until a solid collider stops it or it enters a hole (a trigger).
/// </summary>
public class BallPuzzleHelper : MonoBehaviour {
	public Vector2 velocity;
	public bool waiting;

	void Update () {
		// While waiting the puzzle has not released the ball yet.
		if(waiting || velocity == Vector2.zero)
			return;

		Vector2 origin = transform.position;
		Vector2 dir = velocity.normalized;
		float radius = collider2D.bounds.extents.x;
		float move = velocity.magnitude * Time.deltaTime;
		bool blocked = false;
		foreach(RaycastHit2D hit in Physics2D.RaycastAll(origin, dir, radius + move, ~0)) {
			if(hit.collider == collider2D || hit.collider.isTrigger)
				continue;
			Vector2 toHit = hit.point - origin;
			float ahead = toHit.x * dir.x + toHit.y * dir.y;
			// Colliders around the ball's centre (e.g. the puzzle background) are not walls.
			if(ahead <= 0)
				continue;
			float free = ahead - radius;
			if(free < move) {
				move = Mathf.Max(free, 0);
				blocked = true;
			}
		}
		Collider2D[] before = Physics2D.OverlapPointAll(origin);
		transform.position += (Vector3)(dir * move);
		if(blocked)
			stop();

		// A hole is a trigger the ball's centre has just entered.
		foreach(Collider2D col in Physics2D.OverlapPointAll(transform.position)) {
			if(col != collider2D && col.isTrigger && System.Array.IndexOf(before, col) < 0) {
				stop();
				GetComponentInParent<BallMovingPuzzle>().OnBallInHall(gameObject, col.gameObject);
				return;
			}
		}
	}

	void stop() {
		velocity = Vector2.zero;
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.isKinematic = true;
	}
}
