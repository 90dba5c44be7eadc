using UnityEngine;

/// <summary>
/// Ends the level: shows a message, optionally freezes the player, then finishes the level after a
/// delay.
/// </summary>
public class FinalLock : InteractiveObjectLogic {
	public bool disablePlayerMoveAfterComplete = false;

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		Object.FindObjectOfType<CharacterController>().messageBubble.showTextNow("Yes!!!\nWe Did It", 2.0f);
		if (disablePlayerMoveAfterComplete) {
			Object.FindObjectOfType<CharacterController>().canMove = false;
		}

		base.Apply(objectId);

		// The level controller finishes the level: with OneTime, base.Apply destroys this component.
		Singleton<GameController>.instance.Invoke("levelFinished", 1.5f);
		return true;
	}
}
