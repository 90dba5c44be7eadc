/*
 * Turns the piece to face the mouse while it is dragged, and tells the puzzle whether the angle is
 * near enough to upright to screw in. On release the puzzle decides.
 */
using UnityEngine;

public class AntennPiece : MonoBehaviour {
	public AntennPuzzle puzzle;
	private Vector3 mousePosition;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnMouseDrag()
	{
		mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.LookAt(mousePosition, -Vector3.forward);
		transform.eulerAngles = new Vector3(0, 0, -transform.eulerAngles.z);
		// The aligned window is above 0 up to 0.5 degrees, or 359.6 up to 360 degrees, with both
		// ends open.
		if((transform.eulerAngles.z < 0.5f && transform.eulerAngles.z > 0 )|| (transform.eulerAngles.z < 360 && transform.eulerAngles.z > 359.6f))
		{
			puzzle.canScrew = true;
		}
		else
		{
			puzzle.canScrew = false;
		}
	}

	void OnMouseUp()
	{
		puzzle.onDragEnd();
	}
}
