/*
 * Runs a draggable bone that remembers its starting local position. On release, it looks for a
 * SkeletonModel slot under its position. If it finds one, it snaps onto the slot and marks the
 * slot right when the tags match. It then moves any bone already in the slot back to that bone's
 * start, stores itself in the slot and notifies the skeleton. If it is dropped anywhere else, it
 * returns to its start and clears any slot that held it. passData stores one slot's saved state.
 */
using UnityEngine;

public class SkeletonBonesController : MonoBehaviour {
    
    public string tag;
    public FrogSkeletonPuzzleController skeleton;
    public Transform SkeletonModel;
    public Transform rightBones;
    public Vector3 startPosition;
	
    public void Awake()
    {
        startPosition = gameObject.transform.localPosition;   
    }
   
	public void OnMouseUp() 
    {
        // Collects every 2D collider at the bone's world x and y. Only colliders belonging to
        // SkeletonModel children are acted on.
        Collider2D[] overlapedCollidersList= Physics2D.OverlapPointAll(new Vector2(gameObject.transform.position.x, 
            gameObject.transform.position.y));
        bool isNearModelChild = false;
        for (int i = 0; i < overlapedCollidersList.Length; i++)
        {
            foreach (Transform child in SkeletonModel)
            {
                // If several slots overlap the point, each one is handled in turn, and the last
                // one decides where the bone ends up.
                if (overlapedCollidersList[i] == child.collider2D)
                {                   
                    gameObject.transform.position = new Vector3(child.transform.position.x, child.transform.position.y,
                        gameObject.transform.position.z);
                    isNearModelChild = true;
                    // Both tag fields are the classes' own string fields, which hide
                    // Component.tag, so Unity's tag system plays no part here.
                    if (child.GetComponent<ModelBoneController>().tag == tag)
                    {
                        child.GetComponent<ModelBoneController>().isRight = true;
                        foreach (Transform rightBone in rightBones)
                        {
                            if (rightBone.gameObject.name == gameObject.name)
                            {
                                gameObject.transform.position = new Vector3(rightBone.transform.position.x, 
                                    rightBone.transform.position.y, gameObject.transform.position.z);
                                break;
                            }
                        }             
                    }
                    else 
                   	{
                        child.GetComponent<ModelBoneController>().isRight = false;
                    }

                    if (child.GetComponent<ModelBoneController>().containBone == null)
                    {
                        child.GetComponent<ModelBoneController>().containBone = gameObject.transform;
                    }
                    else
                    {
                        // The bone that held the slot before goes back to its own start position.
                        // The slot's isRight now describes only the new bone.
                        child.GetComponent<ModelBoneController>().containBone.localPosition = 
                            child.GetComponent<ModelBoneController>().containBone.GetComponent<SkeletonBonesController>().startPosition;
                        child.GetComponent<ModelBoneController>().containBone = gameObject.transform;
                    }

                    skeleton.onButtonDown();
                }
            }
        }
        // Dropped away from every slot: the bone goes home, and any slot still pointing at it is
        // emptied and marked wrong.
        if (!isNearModelChild)
        {
            gameObject.transform.localPosition = startPosition;
            foreach (Transform child in SkeletonModel)
            {
                if (child.GetComponent<ModelBoneController>().containBone == gameObject.transform)
                {
                    child.GetComponent<ModelBoneController>().containBone = null;
                    child.GetComponent<ModelBoneController>().isRight = false;
                }
            }
        }         
    }

    public void OnMouseDown() 
    {
        foreach (Transform child in SkeletonModel)
        {
            if (child.GetComponent<ModelBoneController>().containBone == gameObject.transform)
            {
                // Picking up a bone that is off its start position frees its slot, so that slot
                // does not count as right while the bone is being dragged.
                if (gameObject.transform.localPosition != startPosition)
                {
                    child.GetComponent<ModelBoneController>().containBone = null;
                    child.GetComponent<ModelBoneController>().isRight = false;
                }
            }
            
        }
    }
}

/// <summary>
/// State of one slot: whether it is right, and the name of the bone it holds, or null when it is
/// empty.
/// </summary>
public class passData
{
    public bool isRight;
    public string containBonesName;

    public passData()
    {    
    }
}
