/*
 * Toggles a SpriteRenderer between sprites a and b, with state 1 meaning a. SetToState and the
 * state setter store any value as given and show b for anything other than 1, so after state 3 the
 * sprite is b and Switch then moves to 1.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSwitcher : MonoBehaviour {

	public Sprite a;
	public Sprite b;

	private int sprite = 1;

	public int state {
		get {
			return sprite;
		}
		set {
			SetToState(value);
		}
	}

	// Use this for initialization
	void Awake () {
		sprite = 1;
		GetComponent<SpriteRenderer>().sprite = a;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Switch() {
		if (sprite == 1) {
			sprite = 2;
			GetComponent<SpriteRenderer>().sprite = b;
		} else {
			sprite = 1;
			GetComponent<SpriteRenderer>().sprite = a;
		}
	}

	public void SetToState(int state) {
		sprite = state;
		if (sprite == 1) {
			GetComponent<SpriteRenderer>().sprite = a;
		} else {
			GetComponent<SpriteRenderer>().sprite = b;
		}
	}
}
