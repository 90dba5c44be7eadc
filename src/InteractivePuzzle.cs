/*
 * Tracks which interactive objects have been applied, and completes once every one has. The flags
 * are saved under "appliedLogics", and Start replays them by calling Apply again on each flagged
 * object. Each apply event marks its index, may enable the matching entry of
 * showPuzzle.enableDuringPuzzle, and then requests a completion check.
 */
using System;
using UnityEngine;

public class InteractivePuzzle : PuzzleBase
{
	public InteractiveObjectLogic[] interactives;

    private bool completed;
	private bool[] applied;

	void Start()
    {
		foreach (var obj in interactives)
        {
			obj.OnApply += OnLogicApply;
		}

        applied = getState<bool[]>("appliedLogics");
        if (applied != null)
        {
            for (int i = 0; i < applied.Length; ++i)
            {
                if (applied[i])
                {
                    interactives[i].Apply(interactives[i].interactWith);
                }
            }
        }
        else if(interactives.Length > 0)
        {
            applied = new bool[interactives.Length];
        }

	}

	void Update()
    {
	}

	private void OnLogicApply(InteractiveObjectLogic obj)
    {
		// The sender's index in interactives selects both its applied flag and its
		// enableDuringPuzzle slot, so the two arrays share one order.
		int i = Array.FindIndex(interactives, w => w == obj);
        
        if(i < showPuzzle.enableDuringPuzzle.Length && showPuzzle.enableDuringPuzzle[i] != null)
        {
            showPuzzle.enableDuringPuzzle[i].enabled = true;
        }

		applied[i] = true;
		checkComplete();
	}

    public override void prepareToSave()
    {
        saveState("appliedLogics", applied);
    }

 

    public override bool IsComplete 
	{ 
		get
        {
			foreach (var item in applied)
            {
				if (!item)
					return false;
			}
			return true;
		} 
	}
}
