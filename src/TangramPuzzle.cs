/*
 * Completes when every point holds a piece whose type equals the point's target. Piece local
 * positions are the saved state. init rebuilds the piece–point links from them with the same
 * overlap test the pieces use on drop.
 */
using UnityEngine;

public class TangramPuzzle : PuzzleBase {

	public TangramPuzzlePoints[] points;
	public TangramPiece[] pieces;
	
	public override bool IsComplete
	{
		get{
			for (int i = 0; i < points.Length; i++) 
			{
				// An empty point fails the check; with no points at all, the check passes.
				if (points[i].piece == null) return false;
				if (points[i].piece.type != points[i].target) return false;
			}
			return true;
			
		}
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public override void init(object data) {
		if(data == null) return;
		Vector3[] positions = (Vector3[])data;
		
		for (int i = 0; i < positions.Length; i++)
		{
			// Entries map to pieces by index, so the saved array must not be longer than pieces.
			pieces[i].transform.localPosition = positions[i];
			// The overlap test runs at the world position that results once the local position is
			// applied.
			Collider2D[] cols = Physics2D.OverlapPointAll(pieces[i].transform.position);
			
			for (int j = 0; j < cols.Length; j++)
			{
				if (cols[j].name.Contains("point")) 
				{
					pieces[i].onPoint = cols[j];
					cols[j].GetComponent<TangramPuzzlePoints>().piece = pieces[i];
					break;
				}
			}
		}
	}
	
	public override object getData() {
		Vector3[] foundShapes = new Vector3[pieces.Length];
		
		for (int i = 0; i < pieces.Length; i++)
		{
			foundShapes[i] = pieces[i].transform.localPosition;
		}
		return foundShapes;
	}

	public void onPieceSet() {
		checkComplete();
	}
}
