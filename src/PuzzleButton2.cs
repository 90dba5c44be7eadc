using UnityEngine;

/// <summary>
/// Forwards clicks to the puzzle only when it implements PuzzleButtonListener.
/// </summary>
public class PuzzleButton2 : MonoBehaviour 
{
	public PuzzleBase puzzle;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnMouseDown()
	{
		if(puzzle is PuzzleButtonListener)
			(puzzle as PuzzleButtonListener).OnButtonClick(this);
	}
}
