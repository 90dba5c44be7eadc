/*
 * Runs a skeleton-assembly puzzle in which bones are dropped onto slots. Each slot is a child of
 * SkeletonModel and carries a ModelBoneController that records whether it holds the right bone and
 * which bone it holds. The puzzle is complete only when every slot reports isRight. State is saved
 * as a passData array that runs parallel to SkeletonModelBones, with each bone stored by name. On
 * restore, init finds the child of SkeletonBones that has that name. SkeletonBonesController calls
 * onButtonDown after each drop to run the check.
 */
using UnityEngine;

public class FrogSkeletonPuzzleController : PuzzleBase 
{
	public Transform SkeletonModel;
	public Transform SkeletonBones;
	public Transform[] SkeletonModelBones;
	
	
	public override bool IsComplete 
    {
        get
        {
            bool puzzleComplete = true;
            // Iterates the children of SkeletonModel, not the SkeletonModelBones array, so every
            // child must carry a ModelBoneController. A model with no children counts as complete.
            foreach (Transform modelBone in SkeletonModel)
            {
                if (!modelBone.GetComponent<ModelBoneController>().isRight)
                {
                    puzzleComplete = false;
                    break;
                }
            }
            return puzzleComplete;
        }
	}

	public override void init(object data)
	{
        if (data == null)
            return;
        // Entry i is applied to SkeletonModelBones[i], so the array must have at least as many
        // slots as the saved state has entries.
        passData[] curState = (passData[])data;
        for (int i = 0; i < curState.Length; i++)
        {
            SkeletonModelBones[i].GetComponent<ModelBoneController>().isRight = curState[i].isRight;
            // An empty slot was saved with a null name, and such a slot keeps whatever containBone
            // it already has.
            if (curState[i].containBonesName != null)
            {
                foreach (Transform currentBone in SkeletonBones)
                {
                    // The loop does not stop on a match, so if two bones share a name, the last
                    // one found is the one stored.
                    if (currentBone.name == curState[i].containBonesName)
                    {
                        SkeletonModelBones[i].GetComponent<ModelBoneController>().containBone = currentBone;
                    } 
                }   
            }
        }       
	}

	public override object getData()
    {
        passData[] curState = new passData[SkeletonModelBones.Length];
        for (int i = 0; i < SkeletonModelBones.Length; i++)
        {
            curState[i] = new passData();
            curState[i].isRight = SkeletonModelBones[i].GetComponent<ModelBoneController>().isRight;
            if (SkeletonModelBones[i].GetComponent<ModelBoneController>().containBone != null)
            {
                curState[i].containBonesName = SkeletonModelBones[i].GetComponent<ModelBoneController>().containBone.name;
            }            
        }
        return curState;
	}
	
    public void onButtonDown()
    {
        checkComplete();
    }
}
