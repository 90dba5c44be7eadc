/*
 * After a delay, points the required Camera2DFollow at a new target, then starts the next link's
 * timer, so linked instances retarget the camera one after another.
 */
using UnityEngine;

[RequireComponent(typeof(Camera2DFollow))]
public class ChangeCameraTarget : MonoBehaviour 
{
	public bool InvokeOnStart;
	public Transform newTarget;
	public ChangeCameraTarget next;
	public float timeToChange = 2f;
	
	void Start () 
	{
		if (InvokeOnStart)
			InvokeToChange();
	}
	
	void Update () 
	{	
	}
	
	void ChangeTarget()
	{
		GetComponent<Camera2DFollow>().target = newTarget;

		if (next != null)
			next.InvokeToChange();
	}
	
	public void InvokeToChange()
	{
		Invoke("ChangeTarget", timeToChange);
	}
}
