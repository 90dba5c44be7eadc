using UnityEngine;
using System.Collections;

/// <summary>
/// Flashes the sprite a few times (on every tap of an interactive object, or to draw attention).
/// </summary>
public class BlinkObject : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	public float interval = 0.1f;
	public float blinkAlpha = 0.4f;

	private float restAlpha = 1f;
	private bool blinking;

	private void Awake() {
		if (this.spriteRenderer == null) {
			this.spriteRenderer = GetComponent<SpriteRenderer>();
		}
	}

	public void blink(int times = 3) {
		if (this.spriteRenderer == null || !gameObject.activeInHierarchy) {
			return;
		}
		// A new blink restarts from the resting alpha instead of stacking.
		if (!this.blinking) {
			this.restAlpha = this.spriteRenderer.color.a;
		}
		StopCoroutine("blinkRoutine");
		StartCoroutine("blinkRoutine", times);
	}

	private IEnumerator blinkRoutine(int times) {
		this.blinking = true;
		for (int i = 0; i < times; i++) {
			setAlpha(this.blinkAlpha);
			yield return new WaitForSeconds(this.interval);
			setAlpha(this.restAlpha);
			yield return new WaitForSeconds(this.interval);
		}
		this.blinking = false;
	}

	// Only the alpha is touched, so colour changes made meanwhile survive the blink.
	private void setAlpha(float alpha) {
		Color c = this.spriteRenderer.color;
		c.a = alpha;
		this.spriteRenderer.color = c;
	}
}
