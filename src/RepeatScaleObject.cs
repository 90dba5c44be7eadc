/*
 * Pulses x and y scale around 1 by up to fluctRadius, following a sine of scaled level time.
 */
using UnityEngine;

public class RepeatScaleObject : MonoBehaviour 
{

	public bool blink;
	public float fluctRadius ;
	public float speed ;
	void Update () 
	{
		float time = Time.timeSinceLevelLoad *speed;
		transform.localScale = new Vector3(Mathf.Sin(time),Mathf.Sin(time),0)*fluctRadius+Vector3.one;
	}
}
