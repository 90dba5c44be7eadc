using UnityEngine;

/// <summary>
/// Cell of the NeighbourChangePuzzle board: a click sends its board position to the puzzle, which flips it and its neighbours.
/// </summary>
public class CircleOfPuzzle : MonoBehaviour {

	/// <summary>
	/// Filled by the puzzle in the order up, right, down, left; missing neighbours stay null.
	/// </summary>
	public CircleOfPuzzle[] neighbours = new CircleOfPuzzle[4];
	public GameObject puzzle;
	public int i;
	public int j;

	void OnMouseDown()
	{
		puzzle.SendMessage("onCircleClicked", new int[] { i, j });
	}
}
