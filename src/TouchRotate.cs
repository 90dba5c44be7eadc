using UnityEngine;

public class TouchRotate : MonoBehaviour {

	public float reachedAngles;
	private float prevAngle;
	[HideInInspector]
	public bool cw = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}

	/// <summary>
	/// Only drags in the cw direction under 45 degrees per step rotate the object and add to
	/// reachedAngles, so fast jumps and reverse drags are ignored.
	/// </summary>
	void OnMouseDrag()
	{
		Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector3 difference = touch - transform.position; //get the difference
		
		float angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg; //get the angle
		
		float realAngle = Mathf.Abs(angle);
		
		// Atan2 gives -180..180; this maps it to 0..360 to compare with eulerAngles.z, e.g. -90
		// becomes 270.
		float rotationZ = angle<0? (angle+360):angle;
		
		//Jump Between 0-360
		if(Mathf.Abs(rotationZ-transform.eulerAngles.z) > 300)
			rotationZ-=360*Mathf.Sign(rotationZ-transform.eulerAngles.z);

		// Sign is positive for counter-clockwise motion; cw true expects positive, false expects
		// negative.
		float sign = Mathf.Sign(rotationZ - transform.eulerAngles.z);
		int targetSign = cw? 1 : -1;

		if(sign == targetSign &&
		   (Mathf.Abs(realAngle - prevAngle)) < 45)
		{
			transform.eulerAngles = new Vector3(0, 0, angle); //set the new angle
			reachedAngles += Mathf.Abs(realAngle - prevAngle);
			prevAngle = realAngle;
		}
	}
}
