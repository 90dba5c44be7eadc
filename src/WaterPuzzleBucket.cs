/*
 * A draggable bucket that, when a drag ends, checks what is under its position and snaps back to
 * its start. A sink empties it and a crane fills it. Another bucket receives as much as fits, and
 * the rest stays here.
 */
using UnityEngine;

public class WaterPuzzleBucket : MonoBehaviour 
{
	public WaterPuzzle puzzle;

	public int maxLiter;
	public int curLiter;

	public SpriteRenderer water;

	public float[] levels;

	Vector3 startpos;

	// Use this for initialization
	void Awake () 
	{	
		startpos = transform.localPosition;
	}	
		
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnDragEnd()
	{
		Collider2D[] buckets = Physics2D.OverlapPointAll(transform.position);
		transform.localPosition = startpos;

		for (int i =0; i <buckets.Length;i++)
		{
			if(buckets[i].gameObject.name == "sink")
			{
				curLiter=0;
				water.material.SetFloat("_Length",curLiter);
				break;
			}
			if(buckets[i].gameObject.name == "crane")
			{
				curLiter = maxLiter;
				water.material.SetFloat("_Length",1);	
				break;
			}
			if(buckets[i].gameObject.name.Contains("bucket") && buckets[i].gameObject.name!=gameObject.name)
			{
				WaterPuzzleBucket container = buckets[i].GetComponent<WaterPuzzleBucket>();
				// Example: pouring 3 into a bucket holding 4 of 5 fills it to 5 and leaves 3+4-5 =
				// 2 here.
				int left =Mathf.Clamp(curLiter+container.curLiter-container.maxLiter,0,maxLiter);
				container.curLiter =Mathf.Min(curLiter+container.curLiter, container.maxLiter);

				curLiter = left;

				container.setLevel();
				this.setLevel();
				puzzle.bucketOnBucket();
			}
		}
	}

	public void setLevel()
	{
		// levels is indexed by liters, so it needs maxLiter+1 entries.
		water.material.SetFloat("_Length",levels[curLiter]);
	}

}
