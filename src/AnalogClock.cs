/*
 * Runs a two-hand clock puzzle. Each hand's change event triggers a completion check, which passes
 * when both hand indices equal their targets. On completion the hands stop taking clicks and a
 * chime plays. Saved state is an int array with the small hand first.
 */
using UnityEngine;

public class AnalogClock : PuzzleBase {
	public ClockHand smallHand;
	public ClockHand bigHand;
	
	public int targetSmallIndex;
	public int targetBigIndex;
	
	public override bool IsComplete {
		get {
			return smallHand.index == targetSmallIndex && bigHand.index == targetBigIndex;
		}
	}

	void Start () {
		bigHand.OnValueChange += onValueChange;
		smallHand.OnValueChange += onValueChange;
	}
	
	/// <summary>
	/// Expects the int[] produced by getData. A null value means there is no saved state, so the
	/// hands stay as placed. An already-solved position disables the hands directly, so no chime is
	/// played.
	/// </summary>
	public override void init (object data)
	{
		if(data == null)
			return;
		
		int[] values = (int[]) data;
		
		smallHand.setIndex(values[0]);
		bigHand.setIndex(values[1]);
		
		if(IsComplete)
			disableHands();
	}
	
	public override object getData ()
	{
		int[] res = new int[2];
		res[0] = smallHand.index;
		res[1] = bigHand.index;
		return res;
	}

	private void onValueChange(ClockHand hand){
		checkComplete();
	}
	
	protected override void puzzleComplete ()
	{
		disableHands();
		AudioManager.instance.playSound("dingdong");
		base.puzzleComplete ();
	}
	
	private void disableHands(){
		smallHand.collider2D.enabled = false;
		bigHand.collider2D.enabled = false;
	}
}
