using UnityEngine;

/// <summary>
/// Drags by setting velocity toward the cursor instead of moving the transform, so physics
/// collisions still stop the object.
/// </summary>
public class CDrag : MonoBehaviour {
    public float speed = 10.0f;
	public float maxSpeed = 15.0f;
	
	public bool restrictX;
	public bool restrictY;

    private Transform dragObj;
    private RaycastHit2D hit;
    private float length;
    private CharacterController character;
    private Vector3 point;
	private bool isMouseOver;
	
	private Vector3 lastPos;

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update(){
		if (Input.GetMouseButton(0)){
			point = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if (dragObj){
				// Velocity is distance times speed, capped at maxSpeed. Example: 2 units away
				// gives 20, which is scaled down to 15. The camera's depth is not a distance.
				Vector3 velocity = (point - dragObj.position) * speed;
				velocity.z = 0;
				if (velocity.magnitude > maxSpeed)
					velocity *= maxSpeed / velocity.magnitude;

				velocity.x = restrictX ? 0 : velocity.x;
				velocity.y = restrictY ? 0 : velocity.y;
				dragObj.rigidbody2D.velocity = velocity;
			}
		}
    }

	public void OnMouseDown () {
		if(!enabled)
			return;
		dragObj = transform;
		// A rigidbody is added on each press and removed on release. Zero gravity and a fixed
		// angle let the object slide without falling or spinning.
		Rigidbody2D rigidbody2D = dragObj.gameObject.AddComponent<Rigidbody2D>();
		rigidbody2D.gravityScale = 0;
		rigidbody2D.fixedAngle = true;
		
		dragObj.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnMouseUp () {
		if(!enabled)
			return;
		if (dragObj){
			dragObj.rigidbody2D.velocity = Vector3.zero;
			Destroy(dragObj.rigidbody2D);
		}
        dragObj = null;
		
		SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
	}
}
