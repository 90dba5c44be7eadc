using UnityEngine;

/// <summary>
/// Each apply switches the sprite to the next colour of the list (wrapping); colorNumber is the index
/// of the colour shown.
/// </summary>
public class ChangeColorOnApply : InteractiveObjectLogic {
	public Color[] colors;
	public int colorNumber;

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		this.colorNumber = (this.colorNumber + 1) % this.colors.Length;
		GetComponent<SpriteRenderer>().color = this.colors[this.colorNumber];

		return base.Apply(objectId);
	}
}
