using UnityEngine;

/// <summary>
/// A drop slot. The piece is set by TangramPiece and TangramPuzzle, and target is the piece type
/// this slot expects.
/// </summary>
public class TangramPuzzlePoints : MonoBehaviour {

	public TangramPiece piece;
	public int target;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
