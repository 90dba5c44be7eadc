/*
 * Runs a one-stroke route puzzle in which bulbs are joined by neighbour links and each link can be
 * walked only once. Touching a bulb that neighbours the previous one uses up the link in both
 * directions, extends the LineRenderer and appends the bulb's index to sequence. When no bulb has
 * a link left, the restart button's collider is disabled and RPpuzzleComplete is sent to puzzle.
 * The recorded sequence is the saved state, and init replays it through onBulbTouched. restart
 * restores every link from each bulb's initNeighbours.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoutesPuzzle : MonoBehaviour 
{
	
    public Color touchedColor;
	public RoutesPuzzleBulb[] bulbs;
	public Transform restartBtn;
	public GameObject puzzle;
	
    private RoutesPuzzleBulb prevBulb;
    private RoutesPuzzleBulb curBulb;
    private LineRenderer lineRenderer;
    private float originalZ;
    /// <summary>
    /// Running total of vertices the line holds or has reserved. The first touch sets it to 1, and
    /// each segment adds two per step.
    /// </summary>
    private int count;
    private int sequenceCount;
    /// <summary>
    /// Indices of the touched bulbs in order, including the starting bulb. getData returns this
    /// same list.
    /// </summary>
    private List<int> sequence = new List<int>();

    void Awake()
    {
		lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.sortingLayerName = "Zoomed";
        lineRenderer.sortingOrder = 1;
        originalZ = transform.position.z;
        count = 0;

    }

	public void init(object data)
	{
		if(data == null)
			return;
		
        // Clears only sequence and its counter. prevBulb, the links and the line are left as they
        // are, so the replay builds on the current state.
        sequenceCount = 0;
		sequence.Clear();
		
		List<int> curSequence = (List<int>)data;
		for(int i = 0;i < curSequence.Count;++i)
		{
			for(int j = 0;j < bulbs.Length;++j)
			{
				// Every bulb whose index matches is replayed, and a recorded index appears once
				// for each time it was touched.
				if(bulbs[j].index == curSequence[i])
				{
					onBulbTouched(bulbs[j]);
				}
			}
		}
	}
	
	public object getData()
	{
		return sequence;
	}
	
	public void onBulbTouched(RoutesPuzzleBulb touched)
	{
        bool isNeighbour = false;
		// The first touch may be any bulb. It turns black and reserves vertex slot 0, which
		// setPositions fills when the first segment is drawn.
		if(prevBulb == null)
		{
			prevBulb = touched;
			prevBulb.GetComponent<SpriteRenderer>().color = Color.black;
            count++;
            sequence.Add(touched.index);
		}
		else
		{
			for(int i = 0;i < prevBulb.neighbours.Length;++i)
			{
				if(prevBulb.neighbours[i] == touched)
				{				
					// Using the link clears it from the previous bulb's side. Touching a bulb that
					// is not linked, or whose link is already used, changes nothing.
					prevBulb.neighbours[i] = null;
                    isNeighbour = true;
					break;
				}
			}
			
			if(isNeighbour)
			{
                curBulb = touched;
                               
                // Clears the reverse link as well, so the same edge cannot be walked again from
                // the other end.
                for (int i = 0; i < curBulb.neighbours.Length; ++i)
                {
                    if (curBulb.neighbours[i] == prevBulb)
                    {				
                        curBulb.neighbours[i] = null;
                    }
                }

                setPositions(prevBulb.transform.localPosition, curBulb.transform.localPosition, 10);
								
                sequence.Add(touched.index);
				prevBulb = curBulb;
				
				checkForComplete();
			}
		}
	}    
    
    /// <summary>
    /// Splits the segment into pointsCount equal steps, where positions[k] = prev + (k+1)·delta, so
    /// the last point equals cur. For example, from (0,0) to (10,0) with 10 points, delta is (1,0)
    /// and the points run from (1,0) to (10,0).
    /// </summary>
    private void setPositions(Vector3 prev, Vector3 cur, int pointsCount)
    {       
        Vector3[] positions = new Vector3[pointsCount];  
        
        Vector3 delta = (cur - prev) / pointsCount;
        int start = 0;
        
        positions[0] = prev + delta;
		for(int i = 1;i < pointsCount;++i)
		{
			positions[i] = positions[i-1] + delta;
		}   
		
        // Runs pointsCount−1 times and adds two vertices per pass. A 10-point segment therefore
        // adds 18 vertices to count.
        while (start < positions.Length - 1)
        {
            count++;
			lineRenderer.SetVertexCount(count);
			curBulb.GetComponent<SpriteRenderer>().color = Color.black;
            prevBulb.GetComponent<SpriteRenderer>().color = touchedColor;

            // count−2 is the slot last written by the previous pass, or slot 0 on the first
            // segment, and it is set to the previous bulb's position.
            lineRenderer.SetPosition(count - 2, prevBulb.transform.localPosition);
            lineRenderer.SetPosition(count - 1, positions[start]);
            start++; 
            
            count++;
            lineRenderer.SetVertexCount(count);
            lineRenderer.SetPosition(count - 1, positions[start]);
        }
    }
	
	public void restart()
	{
		for(int i = 0;i < bulbs.Length;++i)
		{
			// Resets every bulb to white and copies back its original links. The restart button's
			// collider is not touched here.
			bulbs[i].GetComponent<SpriteRenderer>().color = Color.white;
			for (int j = 0; j < bulbs[i].neighbours.Length; j++)
			{
				bulbs[i].neighbours[j] = bulbs[i].initNeighbours[j];
			}
		}
        prevBulb = null;
        sequence.Clear();
        curBulb = null;
		
        count = 0;
        lineRenderer.SetVertexCount(count);
	}
	
	private void checkForComplete()
	{
		// The route is complete only when every link on every bulb has been cleared, which means
		// every edge was walked exactly once.
		for(int i = 0;i < bulbs.Length;++i)
		{
            for (int j = 0; j < bulbs[i].neighbours.Length; j++)
            {
                if (bulbs[i].neighbours[j] != null)
                {
                    return;
                }
            }
		}       
		
		restartBtn.GetComponent<BoxCollider2D>().enabled = false;
		puzzle.SendMessage("RPpuzzleComplete");
	}   
}
