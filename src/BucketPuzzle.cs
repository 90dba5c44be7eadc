using UnityEngine;

public class BucketPuzzle : PuzzleBase {
	public Sprite[] sprites;
	public SpriteRenderer block;
	
	// Use this for initialization
	void Start () {
		// showPuzzle.id must be a numeric string from 1 to sprites.Length; "1" picks sprites[0].
		block.sprite = sprites[int.Parse(showPuzzle.id) - 1];
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public override void init (object data)
	{
		if(data == null)
			return;
	}
	
	public override object getData ()
	{
		return null;
	}
	
	/// <summary>
	/// This puzzle never reports completion.
	/// </summary>
	public override bool IsComplete {
		get {
			return false;
		}
	}
}
