using UnityEngine;

public class CenterOnScreen : MonoBehaviour {
	Vector3 pos;

	public Vector2 offset;
	
	// Use this for initialization
	void Awake () 
	{
		// Viewport (0.5, 0.5) is the screen centre; z is kept so draw depth does not change.
		pos = Camera.main.ViewportToWorldPoint(new Vector3(.5f,.5f));
		pos.z = transform.position.z;
		transform.position = pos + (Vector3)offset;
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
		// Repeated every frame so the object stays centred while the camera moves.
		pos = Camera.main.ViewportToWorldPoint(new Vector3(.5f,.5f));
		pos.z = transform.position.z;
		transform.position = pos + (Vector3)offset;
	}
}
