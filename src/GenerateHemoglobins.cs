/*
 * Start spawns count copies of the hemoglobin prefab as children of this object, each at a random
 * point within radius of this object's position.
 */
using UnityEngine;

public class GenerateHemoglobins : MonoBehaviour {
	public int count;
	public Transform hemoglobin;
	public int radius;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < count; ++i) {
			Vector2 randomPos = RandomOnUnitCircle2();
			GameObject newHemoglobin = NGUITools.AddChild(gameObject, hemoglobin.gameObject);
			newHemoglobin.transform.position = new Vector3(randomPos.x, randomPos.y, 0) + transform.position;
		
		}
	}


	/// <summary>
	/// Returns a random point anywhere inside the disc, not only on its edge.
	/// </summary>
	public Vector2 RandomOnUnitCircle2()
	{
		Vector2 point = Random.insideUnitCircle;
		point *= radius;
		return point;
	}
}
