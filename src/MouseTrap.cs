/*
 * When an object whose name contains itemForCollison hits the trap, that object is destroyed. The
 * cheese body then becomes dynamic and is pushed upward by a random force scaled by force, and its
 * inventory and message components are enabled.
 */
using UnityEngine;

public class MouseTrap : MonoBehaviour 
{

	public string itemForCollison;
	public Rigidbody2D cheese;

	public float force;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnCollisionEnter2D(Collision2D coll) 
	{
		float fx =Random.Range(-0.5f,0.5f);
		float fy = Random.Range (0.5f,1.0f);

		Vector2 push = new Vector2 (fx, fy) * force;

		if (coll.gameObject.name.Contains (itemForCollison)) 
		{
			Destroy(coll.gameObject);

			cheese.isKinematic = false;
			cheese.AddForce(push);
			cheese.GetComponent<AddToInventoryLogic>().enabled = true;
			cheese.GetComponent<ChangeMessagesOnEnable>().enabled =true;
		}

	}
}
