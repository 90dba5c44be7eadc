using UnityEngine;

/// <summary>
/// A "truba" pipe of FallingBallsPuzzle: which ball it holds, where a dropped ball enters and where a landed one rests.
/// </summary>
public class PipeForBalls : MonoBehaviour {
	// 0 empty, 1 red ball, 2 black ball.
	public int state;
	public Transform startPos;
	// Local point of the landed ball.
	public Vector3 endPos;
}
