using UnityEngine;

/// <summary>
/// Turn the squares so the metal ball drops through their holes to the finish; touching the edge puts the ball back.
/// </summary>
public class RotateBallWithHole : PuzzleBase {
	public Rigidbody2D ball;

	private Vector3 ballStart;
	private bool ballStartKinematic;
	private bool finished;

	public override bool IsComplete {
		get {
			return finished;
		}
	}

	void Awake () {
		ballStart = ball.transform.position;
		ballStartKinematic = ball.isKinematic;
	}

	/// <summary>
	/// The ball has stopped on a square; it waits there until a square is turned.
	/// </summary>
	public void OnBallHitSquare() {
		ball.velocity = Vector2.zero;
	}

	/// <summary>
	/// Wired to the squares' rotation callbacks: lets the resting ball fall again.
	/// </summary>
	public void releaseBall() {
		if(!finished)
			ball.isKinematic = false;
	}

	public void OnBallHitFinish() {
		finished = true;
		ball.velocity = Vector2.zero;
		ball.isKinematic = true;
		checkComplete();
	}

	public void OnBallHitEdge() {
		ball.velocity = Vector2.zero;
		ball.isKinematic = ballStartKinematic;
		ball.transform.position = ballStart;
	}
}
