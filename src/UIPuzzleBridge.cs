/*
 * Gives this object a 100 by 100 trigger collider plus touch-destroy and centering components, and
 * destroys the linked puzzle object along with it.
 */
using UnityEngine;

public class UIPuzzleBridge : MonoBehaviour {
	
	public UIPuzzleBase puzzle;

	void Awake() {
		gameObject.AddComponent<BoxCollider2D> ().size = new Vector2(100, 100);
		gameObject.AddComponent<DestroyOnTouch> ();
		collider2D.isTrigger = true;
		gameObject.AddComponent<CenterOnScreen> ();
	}

	void OnDestroy() {
		if (puzzle != null) {
			Destroy(puzzle.gameObject);
		}
	}
}
