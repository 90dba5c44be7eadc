/*
 * A touchable route node. In Awake it copies its inspector neighbours into initNeighbours before
 * RoutesPuzzle clears any of them, so that restart can restore them. A click is passed on to the
 * puzzle.
 */
using UnityEngine;

public class RoutesPuzzleBulb : MonoBehaviour 
{
	public RoutesPuzzleBulb[] neighbours;
	public bool isTouched;
	public RoutesPuzzle puzzle;	
	public int index;
	
	[HideInInspector]
	public RoutesPuzzleBulb[] initNeighbours;
	int count;
	
	void Awake()
	{		
		count = neighbours.Length;
        initNeighbours = new RoutesPuzzleBulb[count];
		for(int i = 0;i < neighbours.Length;++i)
		{
			initNeighbours[i] = neighbours[i];
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnMouseDown()
	{
		puzzle.onBulbTouched(this);
	}
}
