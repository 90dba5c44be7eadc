/*
 * Forwards the ball's collisions to the puzzle by the hit collider's tag: a rotating square, the
 * finish or the edge.
 */
using UnityEngine;

public class MetalBall : MonoBehaviour {

	public RotateBallWithHole puzzle;
	private Collider2D currentCollider;

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.collider.tag == "RotatePuzzleSquare") {
			// A square counts once, and only when the ball is within 0.1 of it horizontally. The
			// ball is then made kinematic and snapped to the square's x before the puzzle is told.
			if (col.collider == currentCollider) return;
			if (Mathf.Abs((transform.position - col.transform.position).x) > 0.1f) return;
			rigidbody2D.isKinematic= true;
			currentCollider = col.collider;
			transform.SetPositionX(col.collider.transform.position.x);
			puzzle.OnBallHitSquare();
		}
		else if (col.collider.tag == "Finish") {
			puzzle.OnBallHitFinish();
		}
		else if (col.collider.tag == "PuzzleEdge") {
			puzzle.OnBallHitEdge();
		}
	}

	void OnCollisionStay2D(Collision2D col)
	{
	}
}
