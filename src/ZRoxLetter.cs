using UnityEngine;

/// <summary>
/// Scrolls _Position from 1 down to -0.5 and wraps, on the shared material.
/// </summary>
public class ZRoxLetter : MonoBehaviour 
{
	public float speed=1;
	float pos = 1; 
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		pos -= Time.deltaTime * speed;
		if(pos<=-.5f)
			pos = 1;
		renderer.sharedMaterial.SetFloat("_Position",pos);
	}
}
