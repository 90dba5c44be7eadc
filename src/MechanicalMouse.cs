/*
 * Completes when the drag area's OnApply sets gearRemoved. getData returns that flag, and init
 * ignores its data.
 */
using UnityEngine;

public class MechanicalMouse : PuzzleBase {
	public AddToInventoryLogic dragArea;

	private bool gearRemoved;
	
	void Start()
	{
		dragArea.OnApply += OnApply;
	}
	
	public override void init(object data)
	{
		
	}

	void OnApply(InteractiveObjectLogic obj)
	{
		gearRemoved = true;
		checkComplete();
	}
	
	public override object getData()
	{
		return gearRemoved;
	}
	
	public override bool IsComplete
	{
		get {
			return gearRemoved;
		}
		
	}
}
