/*
 * Cocks a catapult arm by narrowing its hinge limits, then releases it. Start records the original
 * limits and arm angle, Adjust moves one limit and rotates the arm to it, and Fire adds torque and
 * restores the limits.
 */
using UnityEngine;

public class CatapultWorld : MonoBehaviour {
	
	public Rigidbody2D hand;
	public HingeJoint2D handJoint;

	public Transform applePlace;
	public float force;

	JointAngleLimits2D initialLimits;
	float initialDifference;
	float initialRotaton;

	JointAngleLimits2D limits;

	// Use this for initialization
	void Start () 
	{
		initialLimits = handJoint.limits;
		initialDifference = initialLimits.max - initialLimits.min;
		initialRotaton = hand.transform.localRotation.eulerAngles.z;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Adjust(float value)
	{
		limits = handJoint.limits;

		if (handJoint.transform.localScale.x > 0)
		{
			// Example: value 0.5 with limits -10..50 gives min 20, and the arm sits at its start
			// angle minus 20.
			limits.min = initialDifference * value + initialLimits.min;
			hand.transform.localRotation = Quaternion.Euler(0,0, initialRotaton - limits.min);
		}
		else
		{
			// A mirrored arm moves the upper limit downward instead.
			limits.max = -initialDifference * value + initialLimits.max;
			hand.transform.localRotation = Quaternion.Euler(0,0, initialRotaton - limits.max);
		}

		handJoint.limits = limits;
	}

	public void Fire()
	{
		hand.AddTorque(force);
		handJoint.limits = initialLimits;
	}

	public void FireAfterSeconds(float seconds)
	{
		Invoke("Fire", seconds);
	}
}
