using UnityEngine;

public class GallonPuzzle : PuzzleBase {

    public SpriteRenderer gallon;
    public Sprite fullGallon;

    private bool gallonAdded = false;

    public override bool IsComplete {
        get {
            return gallonAdded;
        }
    }

	// Use this for initialization
	void Start () {
        gallon.GetComponent<AddToInventoryLogic>().OnApply += onApplied;
        // Solved routes saved earlier show the full gallon again; the puzzle completes only when it is taken.
        if (getState("completed")) {
            RPpuzzleComplete();
        }
        if (hasState("data")) {
            // Restores the RoutesPuzzle on this object from data saved in prepareToSave.
            GetComponent<RoutesPuzzle>().init(getState<object>("data"));
            
        }
	}

    private void onApplied(InteractiveObjectLogic obj) {
        gallonAdded = true;
        // Applying the full gallon finishes the puzzle and marks both it and its viewer to be
        // destroyed.
        showPuzzle.destroyOnComplete = true;
        destroyOnComplete = true;
        checkComplete();
    }

	// Update is called once per frame
	void Update () {

    }

    protected override void puzzleComplete() {
        RPpuzzleComplete();
        base.puzzleComplete();
        
    }

    public override void prepareToSave() {
        saveState("data", GetComponent<RoutesPuzzle>().getData() );
    }

    public void RPpuzzleComplete() {
        // Shows the full gallon and makes it collectable.
        gallon.GetComponent<SpriteRenderer>().sprite = fullGallon;
        gallon.collider2D.enabled = true;
        saveState("completed", true);
    }

}
