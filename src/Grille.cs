using UnityEngine;

public class Grille : MonoBehaviour {

	public XOPuzzle puzzle;

	public int i;

	public int j;

	public int state;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown() {
		// Passes the clicked cell to the puzzle; i, j and state are read there.
		puzzle.onGrilleClicked(this);
	}
}
