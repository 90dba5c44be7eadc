/*
 * Spawns coins one at a time from this object's position, each pushed upward with a small random
 * sideways force. Coins come 0.7 s apart, and the shared apply runs after the last one.
 */
using UnityEngine;
using System.Collections;

public class ThrowCoins : InteractiveObjectLogic {
	public int coins;

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		this.interactWith = null; // for don't remove from inventory (like when coins added to player)

		// Apply returns true at once; the shared steps wait until the coroutine finishes.
		StartCoroutine(spawnCoins());
		return true;
	}

	private IEnumerator spawnCoins() {
		Transform prefab = Resources.Load<Transform>("Interactive/Coin");
		for (int i = 0; i < this.coins; i++) {
			Transform coin =  Instantiate(prefab, transform.position, Quaternion.identity) as Transform;
			// The force is (x in -0.2..0.2, 1) times 200, so up to 40 sideways and 200 upward.
			coin.rigidbody2D.AddForce(new Vector2(Random.Range(-0.2f, 0.2f), 1f) * 200f);
			yield return new WaitForSeconds(0.7f);
		}

		base.Apply(this.interactWith);
	}
}
