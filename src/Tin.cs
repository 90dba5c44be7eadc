/*
 * Completes once the can opener is applied to dragArea. The single flag is saved as a boxed bool.
 */
using UnityEngine;

public class Tin : PuzzleBase {
	public DestroyOnApply dragArea;
	
	public bool canOpenerUsed;

	void Start () {
		dragArea.OnApply += OnCanOpenerDragged;
	}
	
	void OnCanOpenerDragged(InteractiveObjectLogic obj) {
		canOpenerUsed = true;
		checkComplete();
	}
	public override void init(object data) {
		if(data == null) return;
		// Restores the flag without rechecking completion.
		canOpenerUsed = (bool)data;

	}
	
	public override object getData() {
		return canOpenerUsed;
	}
	
	public override bool IsComplete
	{
		get{
			return canOpenerUsed;
		}
	}
}
