/*
 * When a 2D trigger is entered by a collider whose name equals target, runs trigger after delay
 * seconds. invoked blocks more scheduling while one call is pending, and oneTime destroys the
 * object after it fires.
 */
using UnityEngine;

public class ColliderTrigger : MonoBehaviour {
	public string target;
	public float delay;
	public bool oneTime;
	public EventDelegate trigger;

	bool invoked = false;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.name == target && !invoked) {
			Invoke("dispatchEvent", delay);
			invoked = true;
		}
	}

	void dispatchEvent() {
		// Cleared before the event runs, so a later entry can schedule it again.
		invoked = false;
		if(trigger != null) {
			trigger.Execute();
		}

		if(oneTime) {
			Destroy(gameObject);
		}
	}
}
