/*
 * Counts apply events from the listed interactive objects. Once the count reaches the array
 * length, or G is pressed, the puzzle piece becomes dynamic, the particles play and a rightward
 * force is added.
 */
using UnityEngine;

public class Mouse_Fan : MonoBehaviour 
{
	public InteractiveObjectLogic[] interactives;
	public Rigidbody2D puzzlepiece;
	public float force;
	public ParticleSystem particle;

	int appliedCount=0;


	// Use this for initialization
	void  Start () 
	{
		for(int i=0; i<interactives.Length;i++)
			interactives[i].OnApply += onInteractiveApply;
	}
	
	void  onInteractiveApply (InteractiveObjectLogic obj) 
	{
		// This counts events, not distinct objects, so repeated applies from one object also
		// advance it.
		appliedCount++;
		if(appliedCount>=interactives.Length)
		{
			complete();
		}
	}
	
	// Update is called once per frame
	void  Update () 
	{

		if(Input.GetKeyDown(KeyCode.G))
			complete();
	}
	void complete()
	{
		puzzlepiece.isKinematic = false;
		particle.Play();
		puzzlepiece.AddForce(Vector2.right* force,ForceMode2D.Force);
	}
}
