using UnityEngine;

/// <summary>
/// Each apply switches the sprite to the next colour of the list (wrapping); colorNumber is the index
/// of the colour shown.
/// </summary>
public class ChangeColorOnApply : InteractiveObjectLogic {
	public Color[] colors = new Color[0];
	public int colorNumber;
	public SpriteRenderer spriteRenderer;

	protected override void Start() {
		base.Start();
		showColor();
	}

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		if (this.colors.Length > 0) {
			this.colorNumber = (this.colorNumber + 1) % this.colors.Length;
		}
		showColor();

		return base.Apply(objectId);
	}

	private void showColor() {
		SpriteRenderer target = this.spriteRenderer != null ? this.spriteRenderer : GetComponent<SpriteRenderer>();
		if (target != null && this.colorNumber < this.colors.Length) {
			target.color = this.colors[this.colorNumber];
		}
	}
}
