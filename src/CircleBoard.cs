using UnityEngine;

/// <summary>
/// Rotating rings board: solved when every ring's value path lines up with the first ring's.
/// </summary>
public class CircleBoard : PuzzleBase {

	public ShiftPathOfCircle[] circles;

	/// <summary>
	/// Cleared by a ring while it turns, so only one ring turns at a time; stays cleared once solved.
	/// </summary>
	[HideInInspector]
	public bool canClick = true;

	public override bool IsComplete {
		get {
			for (int k = 1; k < circles.Length; k++)
				for (int i = 0; i < circles[0].value.Length; i++)
					if (circles[k].value[i] != circles[0].value[i])
						return false;
			return true;
		}
	}

	/// <summary>
	/// Called by a ring after it finished turning.
	/// </summary>
	public void OnCircleClick()
	{
		checkComplete();
	}

	protected override void puzzleComplete()
	{
		canClick = false;
		base.puzzleComplete();
	}
}
