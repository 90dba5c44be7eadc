using UnityEngine;

/// <summary>
/// Camera smoothly follows target in x and y, keeping its own z.
/// </summary>
public class Camera2DFollow : MonoBehaviour {
	public Transform target;
	public float damping = 3f;

	void Update () {
		if(target == null)
			return;

		Vector3 dest = new Vector3(target.position.x, target.position.y, transform.position.z);
		transform.position = Vector3.Lerp(transform.position, dest, Mathf.Clamp01(damping * Time.deltaTime));
	}
}
