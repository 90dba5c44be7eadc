/*
 * Runs a puzzle that is complete once every screw has been removed. Each DestroyOnApply raises
 * OnApply, and the handler clears that screw's slot and checks for completion. The state is a bool
 * array parallel to screws, where true means the screw is still present, and init destroys each
 * screw marked false.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrewedObject : PuzzleBase
{
    public List<DestroyOnApply> screws;
    public override bool IsComplete
    {
        get 
        {
            for (int i = 0; i < screws.Count; i++)
            {
                if (screws[i] != null)
                    return false;
            }
            return true;
        }
    }
	
	void Start () 
    {
        // Only screws present at Start get subscribed. Slots already null are skipped.
        for (int i = 0; i < screws.Count; i++)
        {
            if (screws[i] != null)
            {                
                screws[i].OnApply += OnScrewRemoved;               
            }
        }
	}
    void OnScrewRemoved(InteractiveObjectLogic obj)
    {
        // obj must be one of the listed screws. Its slot is set to null rather than removed, so
        // the indices stay lined up with the saved state.
        screws[screws.IndexOf((DestroyOnApply)obj)] = null;
        checkComplete();
    }
    public override void init(object data)
    {
        if (data == null)
            return;
        bool[] state = (bool[])data;
        // state must have at least screws.Count entries, matching the array that getData produces.
        for (int i = 0; i < screws.Count; i++)
        {
            if (!state[i])
            { 
                Destroy(screws[i].gameObject);
                screws[i] = null;
            }
        }
    }
    public override object getData()
    {
        bool[] state = new bool[screws.Count];
        for (int i = 0; i < screws.Count; i++)
        {
            if (screws[i] != null)
                state[i] = true;
        }
        return state;
    }
}
