/*
 * A click tweens the z rotation by angle over duration and ignores further clicks while the tween
 * runs. On finish, the object stores itself in current and runs CallWhenFinished.
 */
using UnityEngine;

public class RotateOnTouch : MonoBehaviour 
{
	public static RotateOnTouch current;
		
	public EventDelegate CallWhenFinished;
	
	bool isRotating = false;
	
	public float angle=90;
	public float duration=1;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnMouseDown()
	{
		if(!isRotating)
		{
			isRotating = true;
			CoolestTween.rotateZTo(transform,transform.eulerAngles.z+angle,duration, new CTweenConfig().setCompleteCallback(()=>
			                                                                                                                           {tweenComplete();}));
		}
	}
	
	void tweenComplete()
	{
		isRotating = false;
		// This is set before the callback so its handlers can read which object finished.
		current = this;
		CallWhenFinished.Execute();
	}

}
