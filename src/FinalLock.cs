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

		// Invoke runs on this component, so base.Apply must not destroy it; with OneTime true the
		// invoke is dropped along with it.
		base.Invoke("gotomenu", 1.5f);
		return true;
	}

	private void gotomenu() {
		Singleton<GameController>.instance.levelFinished();
	}
}
