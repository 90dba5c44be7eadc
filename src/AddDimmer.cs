/*
 * At start, places a copy of the Resources "dimmer" prefab at this object's origin.
 */
using UnityEngine;

public class AddDimmer : MonoBehaviour 
{
	void Start () 
	{
		Transform dimmer = Resources.Load<Transform>("dimmer");

		dimmer = Instantiate(dimmer) as Transform;
		dimmer.parent = this.transform;
		dimmer.localPosition = Vector3.zero;
	}
}
