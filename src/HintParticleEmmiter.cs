/*
 * Shows a hint particle after a period with no item activity. A coroutine counts up to 60 seconds
 * in half-second steps, then attaches a particle prefab to one randomly chosen eligible pickup
 * spot. Any item collected or used event removes the particle and restarts the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintParticleEmmiter : MonoBehaviour {
	Transform particle;
	float t;
	float delay = 60f;

	void Start () {
		GameEvents.onItemCollected += OnAction;
		GameEvents.onItemUsed += OnAction;
		// The coroutine is started by name so OnAction can stop it by the same name.
		StartCoroutine("waitForHint");
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnAction(string item, ItemUsedType useType) {
		OnAction(item);
	}
	
	void OnAction(string item) {
		// Zeroing t pushes back the countdown, restarted as it ends after its check at 60 s.
		t = 0;
		if (particle != null){
						Destroy(particle.gameObject);
				}
		StopCoroutine("waitForHint");
		StartCoroutine("waitForHint");
	}

	IEnumerator waitForHint(){
		// 120 waits of 0.5 s make up the 60 s delay, and the loop ends once t reaches 60.
		while (t < delay) {
			yield return new WaitForSeconds(.5f);
			t += 0.5f;
		}
		CreateParticles ();
	}

	void CreateParticles() {
		List<Utils.Pair<string, GameObject>> items = Inventory.instance.inventory;
		string[] itemsIds = new string[items.Count];
		for (int i = 0; i < items.Count; i++) {
			itemsIds [i] = items [i].Key;
		}

		var spots = FindObjectsOfType<AddToInventoryLogic> ();
		List<AddToInventoryLogic> emmiterSpots = new List<AddToInventoryLogic> ();
		foreach (var logic in spots) {
						var interactive = logic.GetComponent<InteractiveObject> ();
						// A spot qualifies when it is interactive, not zoomed, enabled and
						// hint-enabled, and it takes either the player or an item id that is
						// currently held.
						if (interactive != null && !interactive.zoomed && logic.enabled && logic.enableHint) {
								if (logic.interactWith == "Player" || System.Array.FindIndex (itemsIds, l => l == logic.interactWith) != -1) {
										emmiterSpots.Add (logic);
								}
						}
				}
		// If no spot qualifies, nothing spawns. The coroutine has already ended, so the next
		// attempt waits for another item event.
		if (emmiterSpots.Count > 0) {
						Transform prefab = Resources.Load<Transform> ("addToInventoryParticle");
						particle = Instantiate (prefab) as Transform;
						particle.parent = emmiterSpots [Random.Range (0, emmiterSpots.Count)].transform;
						particle.localPosition = Vector3.zero;
				}
	}

	void OnDestroy() {
		GameEvents.onItemCollected -= OnAction;
		GameEvents.onItemUsed -= OnAction;
		if (particle != null) {
			Destroy(particle.gameObject);
		}

	}
}
