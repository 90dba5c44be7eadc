using UnityEngine;

public class ChangeParticleAlfa : MonoBehaviour 
{
	bool change;
	Color color;

	public float smooth = .1f;
	public float delay;

	// Use this for initialization
	void Start () 
	{
		Invoke("setChange", delay);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (change)
		{
			// The colour is applied before alpha drops, so the first frame shows the original
			// alpha.
			renderer.material.SetColor("_TintColor", color);
			color.a -= smooth * Time.deltaTime;
		}

	}

	void setChange()
	{
		// The colour is read only once the delay ends, so any earlier tint change is kept.
		change = true;
		color = renderer.material.GetColor("_TintColor");
	}
}
