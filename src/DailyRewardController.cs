using UnityEngine;
using System;

/// <summary>
/// Daily coin rewards: the table comes from GameConfig "DailyRewards" (a JSON int array of coins per
/// day) and one reward is due when none was taken yet or a day has passed since the last one.
/// </summary>
public class DailyRewardController : Singleton<DailyRewardController>
{
	public DailyReward[] rewards = createRewards(new int[] { 20, 30, 40, 50, 60, 80, 100 });

	public DailyReward currentReward;

	protected override void Awake()
	{
		base.Awake();
		updateDataFromConfig(false);
	}

	/// <summary>
	/// Reads the table from the loaded config (downloaded or bundled); keeps the current one when the
	/// key is missing or empty.
	/// </summary>
	public void updateDataFromConfig(bool success)
	{
		JSONObject table = GameConfig.instance.Get<JSONObject>("DailyRewards", new JSONObject());
		if (table.Count <= 0) return;
		int[] coins = new int[table.Count];
		for (int i = 0; i < coins.Length; i++)
		{
			coins[i] = int.Parse(table[i].ToString());
		}
		rewards = createRewards(coins);
	}

	public void checkReward()
	{
		DateTime? last = UserData.instance.lastRewardTime;
		if (last == null || (DateTime.Now - last.Value).TotalDays >= 1)
			currentReward = rewards[Mathf.Min(UserData.instance.givenRewardCount, rewards.Length - 1)];
		else
			currentReward = null;
	}

	public void currentRewardGiven()
	{
		UserData.instance.givenRewardCount++;
		UserData.instance.lastRewardTime = DateTime.Now;
		UserData.instance.saveLocal();
		currentReward = null;
	}

	static DailyReward[] createRewards(int[] coins)
	{
		DailyReward[] result = new DailyReward[coins.Length];
		for (int i = 0; i < coins.Length; i++)
		{
			result[i] = new DailyReward(coins[i], i + 1);
		}
		return result;
	}
}
