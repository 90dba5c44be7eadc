/*
 * A draggable glass. When released over the checked glass's collider, it sends its value and its
 * Liquid child's color to the board, then snaps back to where the press began.
 */
using UnityEngine;

public class ChemistryGlass : MonoBehaviour {
	public string value;
	public ChemistryBoard board;
	public Transform checkedGlass;
	
	private Vector3 startPosition;
	
	public void OnMouseDown()
	{
		startPosition = transform.localPosition;
	}
	
	public void OnMouseUp()
	{
		Collider2D[] colliders = Physics2D.OverlapPointAll(
			new Vector2(transform.position.x, transform.position.y));
		
		// The board is notified once for each overlapping collider that matches.
		for (int i = 0; i < colliders.Length; ++i)
		{
			if (colliders[i] == checkedGlass.collider2D)
			{
				board.OnGlassDragUp(value, transform.FindChild("Liquid").GetComponent<SpriteRenderer>().color);
			}
		}
		
		transform.localPosition = startPosition;
	}
}
