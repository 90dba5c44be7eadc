/*
 * Creates one AndroidAchievements instance on first call and returns it on every later call.
 */
using UnityEngine;

public static class ServiceLocator 
{
	static Achievements achievements_;

	public static Achievements getAchievementService()
	{
		if(achievements_ == null)
			achievements_ = new AndroidAchievements();
		return achievements_;
	}
}
