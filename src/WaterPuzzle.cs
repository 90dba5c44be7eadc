using UnityEngine;

/// <summary>
/// Bucket pouring puzzle: solved when the 5-litre bucket holds exactly 4 litres.
/// </summary>
public class WaterPuzzle : PuzzleBase 
{
	public WaterPuzzleBucket bucket5L;

	public override bool IsComplete 
	{
		get 
		{
			return bucket5L.curLiter==4;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{	

	}	
		
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public override void init(object data)
	{
		if(data == null)
			return;
	}
	
	public override object getData()
	{
		return null;
	}
	
	public void bucketOnBucket()
	{
		checkComplete();
	}
}
