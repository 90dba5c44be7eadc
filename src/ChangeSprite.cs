using UnityEngine;

/// <summary>
/// Swaps the sprite for its alternate when its id is applied (a lit candle, the x-ray look); applying
/// again swaps back.
/// </summary>
public class ChangeSprite : InteractiveObjectLogic {
	public Sprite sprite;

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		SpriteRenderer target = GetComponent<SpriteRenderer>();
		Sprite previous = target.sprite;
		target.sprite = this.sprite;
		this.sprite = previous;

		return base.Apply(objectId);
	}
}
