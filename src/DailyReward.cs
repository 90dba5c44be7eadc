/*
 * Pairs a coin amount with a day count; note the constructor takes coins first.
 */
using UnityEngine;

public class DailyReward {
	public int dayCount;
	public int coins;

	public DailyReward(int coins, int dayCount) {
		this.coins = coins;
		this.dayCount = dayCount;
	}
}
