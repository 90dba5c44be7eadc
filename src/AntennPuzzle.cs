/*
 * Completes once the screw is applied to the enabled sprite. A drag that ends while the piece is
 * aligned (canScrew) enables that sprite, so the screw can then be applied. No state is saved.
 */
using UnityEngine;

public class AntennPuzzle : PuzzleBase {
	public bool canScrew;
	public EnableOnApply enableSprite;
	private bool screwEntered;
	
	public override bool IsComplete {
		get {
			return screwEntered;
		}
	}
	
	// Use this for initialization
	void Start () {
		enableSprite.OnApply += screwOnAntenn;
	}
	
	private void screwOnAntenn(InteractiveObjectLogic obj)
	{
		screwEntered = true;
		checkComplete();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public override void init (object data)
	{
		
	}
	
	public override object getData ()
	{
		return null;
	}
	
	public void onDragEnd()
	{
		if(canScrew)
		{
			enableSprite.enabled = true;
		}
	}
}
