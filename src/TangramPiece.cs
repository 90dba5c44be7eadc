/*
 * A draggable tangram piece. On drag end it snaps to the first overlapping collider whose name
 * contains "point", links itself to that point, and asks the puzzle to recheck completion. On drag
 * start it unlinks the point under it.
 */
using UnityEngine;

public class TangramPiece : MonoBehaviour {

	
	public int type; //0 1 2 3 4 5 6 (by clockwise)
	public TangramPuzzle puzzle;
	
	public Collider2D onPoint = null;
	
	private Vector3[] pos;
	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}

	void OnDragStart() 
	{
		onPoint = null;
		Collider2D[] points = Physics2D.OverlapPointAll(transform.position);
		
		for (int i = 0; i < points.Length; i++) 
		{
			if (points[i].name.Contains("point"))
			{
				// Only the first matching point under the piece's centre is cleared.
				points[i].GetComponent<TangramPuzzlePoints>().piece = null;
				break;
			}
			
		}
	}
	
	void OnDragEnd() 
	{
		Collider2D[] points = Physics2D.OverlapPointAll(transform.position);
		for (int i = 0; i < points.Length; i++) 
		{
			if (points[i].name.Contains("point"))
			{
				onPoint = points[i];
				points[i].GetComponent<TangramPuzzlePoints>().piece = this;
				Vector3 pointPos = points[i].transform.position;
				pointPos.z = transform.position.z;
				// The piece keeps its own z and takes only the point's x and y.
				transform.position = pointPos;
				break;
			}
			
		}
		// Called even when no point was found, so a piece dropped away from every point still
		// triggers a check.
		puzzle.onPieceSet();
	}
}
