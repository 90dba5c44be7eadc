/*
 * Handles a stair through player id variants. Player_Up makes the stair walkable. Plain Player,
 * when not already on the stairs, sends the player to the paired door if on this door's floor, and
 * to this door otherwise. Walkable means the stair collider is on and the renderer draws at
 * sortingOrder 1 instead of -1.
 */
using UnityEngine;

public class Stair : InteractiveObjectLogic {
	public Door door;
	public Transform point;
	public Collider2D stairCollider;

	private bool _onStairs;


	protected override void Start() {
		base.Start();
		// The collider starts off, so the stair is not walkable until Player_Up or OnPoint turns
		// it on.
		this.stairCollider.enabled = false;
	}

	public override bool Apply(string objectId) {
		if (!CanApply(objectId)) {
			return false;
		};

		// The base apply runs before the id branches, so with OneTime set this component is
		// destroyed at the end of the frame after one use.
		base.Apply(objectId);

		if (objectId == "Player_Up") {
			setWalkable(true);
		}
		else if (objectId == "Player_Down") {
		}
		else if (objectId == "Player" && !_onStairs) {
			CharacterController player = Object.FindObjectOfType<CharacterController>();
			if (player.currentFloor == this.door.floor) {
				player.MoveTo(door.pair.transform.position, door.pair.gameObject, "Door");
			}
			else {
				player.MoveTo(door.transform.position, door.gameObject, "Door");
			}
		}

		return true;
	}

	public override bool CanApply(string objectId) {
		// interactWith is ignored; only these three ids apply.
		return objectId == "Player" || objectId == "Player_Down" || objectId == "Player_Up";
	}

	public void OnPlayerEnter() {
		this._onStairs = true;
		Object.FindObjectOfType<CharacterController>().onStairs = true;
	}

	public void OnPlayerExit() {
		this._onStairs = false;
		Object.FindObjectOfType<CharacterController>().onStairs = false;

		setWalkable(false);
	}

	private void OnPoint(Vector3 dest) {
		setWalkable(true);
		Object.FindObjectOfType<CharacterController>().MoveTo(this.door.transform.position, door.gameObject, "Player");
	}

	public void setWalkable(bool toogle) {
		if (toogle) {
			stairCollider.enabled = true;
			renderer.sortingOrder = 1;
		}
		else {
			stairCollider.enabled = false;
			renderer.sortingOrder = -1;
		}
	}
}
