using UnityEngine;
using System;

/// <summary>
/// Walks the character along x to destination at speed and raises OnWalkComplete on arrival.
/// </summary>
public class WalkBehaviour : MonoBehaviour {
	public event Action OnWalkComplete;

	public Transform destination;
	public float speed = 2f;

	private bool walking;

	public void walk() {
		walking = true;
	}

	void Update () {
		if(!walking)
			return;

		Vector3 pos = transform.position;
		Vector3 dest = new Vector3(destination.position.x, pos.y, pos.z);
		transform.position = Vector3.MoveTowards(pos, dest, speed * Time.deltaTime);
		if(transform.position == dest) {
			walking = false;
			if(OnWalkComplete != null)
				OnWalkComplete();
		}
	}
}
