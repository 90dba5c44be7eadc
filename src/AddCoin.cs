using UnityEngine;
using Soomla.Store;

/// <summary>
/// Coin thrown out by ThrowCoins ("Interactive/Coin"); a tap adds its coins to the balance and tells
/// the CoinSpawner.
/// </summary>
public class AddCoin : MonoBehaviour {
	public int coins = 1;

	private void OnMouseDown() {
		if (!TouchCollider.inFreePoint(Input.mousePosition)) {
			return;
		}

		StoreInventory.GiveItem("currency_coin", this.coins);
		Singleton<CoinSpawner>.instance.OnCoinCollected(this);
		Destroy(gameObject);
	}
}
