/*
 * A bottle toggle: each click shrinks it to 0.8 of its scale, or restores it by dividing by 0.8,
 * and reports the new status to the board. A bottle whose status starts false is shrunk once in
 * Start.
 */
using UnityEngine;

public class WineBottleController : MonoBehaviour 
{

	public WineCupBoardController board;

	// Use this for initialization
	void Start () 
	{
		firstState ();
	}

	public void firstState()
	{
		Vector2 tempScale;
		if(currentStatus==false)
		{
			tempScale = new Vector2(transform.localScale.x * 0.8f,transform.localScale.y * 0.8f);
			transform.localScale = tempScale;
		}
	}

	public bool currentStatus=true;

	void OnMouseDown()
	{
		Vector2 tempScale;
		if(currentStatus == true)
		{
			tempScale = new Vector2(transform.localScale.x * 0.8f,transform.localScale.y * 0.8f);
			transform.localScale = tempScale;
			currentStatus = false;
	
		}
		else
		{
			tempScale = new Vector2(transform.localScale.x / 0.8f,transform.localScale.y / 0.8f);
			transform.localScale = tempScale;
			currentStatus = true;

		}

		// The board receives the status after the toggle, so it records the bottle's new state.
		board.OnBottleClick (gameObject, currentStatus);
	}


}
