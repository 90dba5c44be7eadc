/*
 * When the slot starts, it moves the bone it holds onto the slot's x and y and keeps the bone's
 * own z. If the slot is marked right, the bone is moved again to the same-named child of
 * rightBones.
 */
using UnityEngine;

public class ModelBoneController : MonoBehaviour {

    public string tag;   
    [HideInInspector]
    public bool isRight;
	public Transform containBone;
	public Transform rightBones;
	public void Start()
	{
		if(containBone != null)
		{
			containBone.transform.position = new Vector3(gameObject.transform.position.x , gameObject.transform.position.y ,containBone.transform.position.z);		
			if(isRight)
			{
				foreach(Transform child in rightBones)
				{
					if(containBone.gameObject.name == child.gameObject.name)
					{
						containBone.transform.position = new Vector3(child.transform.position.x, child.transform.position.y , containBone.transform.position.z); 
						break;
					}
				}			
			}  
		}
	}
	
}
