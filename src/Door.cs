using UnityEngine;

/// <summary>
/// Way between floors for the walk planner (CharacterController.buildPath): a door on `floor` leads to
/// floor + direction (+1 up, -1 down), over `stair` when it has one; `pair` is the door at the other
/// end. Reached through the InteractiveObject on its object, it keeps the player's floor up to date.
/// </summary>
public class Door : InteractiveObjectLogic {
	public int floor;
	public int direction;
	public Stair stair;
	public Door pair;

	public override bool CanApply(string objectId) {
		return objectId == "Player" || objectId == "Door";
	}

	/// <summary>
	/// "Door" means the walk ended at this door, so the player is on its floor; "Player" means the
	/// player goes through it to the next floor, down its stair if it has one. The base follow-up is
	/// left out so a door is never destroyed as a one-time logic.
	/// </summary>
	public override bool Apply(string objectId) {
		if (!CanApply(objectId)) {
			return false;
		}

		CharacterController player = FindObjectOfType<CharacterController>();
		if (objectId == "Door") {
			player.currentFloor = this.floor;
		}
		else {
			player.currentFloor = this.floor + this.direction;
			if (this.stair != null) {
				this.stair.setWalkable(true);
			}
		}
		return true;
	}
}
