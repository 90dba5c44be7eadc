using UnityEngine;

/// <summary>
/// Pipe board: the pipes are turned by the player; opening the valve solves it when every pipe sits at its target angle.
/// </summary>
public class PipePuzzle : PuzzleBase {

	public Transform[] pipes;
	/// <summary>
	/// Target z angle in degrees per pipe, compared modulo 360.
	/// </summary>
	public float[] targetAngles;

	private bool waterRuns;

	public override bool IsComplete {
		get { return waterRuns; }
	}

	public void OnValveBtnClicked()
	{
		for (int i = 0; i < pipes.Length; i++)
			if ((Mathf.RoundToInt(pipes[i].eulerAngles.z - targetAngles[i]) % 360 + 360) % 360 != 0)
				return;
		waterRuns = true;
		checkComplete();
	}
}
