using UnityEngine;

public class Mirror : PuzzleBase
{
	public DestroyOnApply dirt;
	public EnableObject paperArea;
	public GameObject paper;

    public override bool IsComplete
    {
        get { return getState<bool>("paper"); }
    }

	// Use this for initialization
	void Start () {
		dirt.OnApply += OnDirtRemoved;
		paperArea.OnApply += OnPaperAdded;
		if (getState<bool>("dirt")) {
			// Disabled first so the dirt's own Start cannot switch its chained paper area off again.
			dirt.enabled = false;
			Destroy(dirt.gameObject);
			// Once the dirt is gone, the paper area is enabled only until the paper has been
			// placed.
			if (!getState<bool>("paper"))
				paperArea.enabled = true;
		}

		if (getState<bool>("paper"))
			paper.SetActive(true);
	}


	void OnPaperAdded(InteractiveObjectLogic obj) {
		saveState("paper", true);
		// Slot 2 of enableDuringPuzzle belongs to the paper and slots 0–1 belong to the dirt, so
		// their order must be kept.
		showPuzzle.enableDuringPuzzle[2].Apply(objectId);
	}

	void OnDirtRemoved(InteractiveObjectLogic obj) {
		saveState("dirt", true);
		showPuzzle.enableDuringPuzzle[0].Apply(objectId);
		showPuzzle.enableDuringPuzzle[1].Apply(objectId);
	}
}
