/*
 * Asks the player to set several liquid gauges to target integer readouts. Solving makes the
 * reward item clickable. Levels are saved as floats in prepareToSave. init restores them, or, for
 * a solved puzzle, empties every gauge and removes its Drag component.
 */
using UnityEngine;
	
public class ChemicalPuzzle : PuzzleBase {
	public Buck[] bucks;
	public AddToInventoryLogic itemToGive;
	public int[] levelsForComlepte = new int[3];
	
	void Start(){
		if(getState("itemCollected")){
			Destroy(itemToGive.gameObject);
		} else {
			itemToGive.OnApply += OnItemCollected;
			
			// The reward stays unclickable until the puzzle is solved.
			itemToGive.collider2D.enabled = getState<bool>("isComplete");
			
			if(getState("isComplete")){
			    // Re-applies the completion effects after a reload, because puzzleComplete does
			    // not run again.
			    foreach(InteractiveObjectLogic obj in applyOnComplete){
					obj.enabled = true;
					obj.Apply(this.objectId);
				}
			}
		}
	}
	
	void Update () {
	}
	
	private void OnItemCollected(InteractiveObjectLogic obj){
	    saveState("itemCollected", true);
	}
	
	public override void init (object data)
	{
		base.init (data);
		if(data == null)
			return;
		
		bool isComplete = getState<bool>("isComplete");
		
		float[] levels = getState<float[]>("values");
		
		for(int i = 0; i < bucks.Length; i++){
			// A solved puzzle restores every gauge as empty rather than at its saved level.
			bucks[i].setValue(isComplete ? 0 : levels[i]);
		}
		
		if(isComplete){
			for(int i = 0; i < bucks.Length; i++){
				Destroy(bucks[i].slider.GetComponent<Drag>());
			}
		}
	}
	
	public override void prepareToSave ()
	{
		float[] values = new float[bucks.Length];
		for(int i = 0; i < bucks.Length; i++){
			values[i] = bucks[i].level;
		}
		
		saveState("values", values);
	}

	public override bool IsComplete {
		get {
			for(int i = 0; i < bucks.Length; i++){
				// Targets are matched to bucks by index, so levelsForComlepte needs at least as
				// many entries as bucks.
				if(bucks[i].intLevel != levelsForComlepte[i])
					return false;
			}
			
			return true;
		}
	}
	
	protected override void puzzleComplete ()
	{
		base.puzzleComplete ();
		
		itemToGive.collider2D.enabled = true;
	}
	
	public void checkForComplete(){
		checkComplete();
	}
}
