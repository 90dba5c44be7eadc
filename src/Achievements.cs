using UnityEngine;
using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;


/// <summary>
/// Platform-neutral achievement service. AndroidAchievements goes through Google Play Games and
/// NullAchievements does nothing, so callers never need to branch on platform.
/// </summary>
public abstract class Achievements
{
	/// <summary>
	/// Call this before Login. The Android version activates the Play Games platform here.
	/// </summary>
	public abstract void Initialization();
	
	/// <summary>
	/// Login to Client with optional callback
	/// </summary>
	/// <param name="callback"><c>bool</c> result of the authentication.</param>
	public abstract void Login( Action<bool> callback = null );
	
	/// <summary>
	/// Show native UI
	/// </summary>
	public abstract void ShowNativeUI();
	
	/// <summary>
	/// Reports the progress of an achievement.
	/// </summary>
	/// <param name="achievementID">Achievement to refer to.</param>
	/// <param name="progress">The progress we're reporting for the achievement. By default this will be 100.0 (100% for the achievement).</param>
	public abstract void ReportProgress( string achievementID, double progress = 100.0, Action<bool> callback = null );
	
	/// <summary>
	/// Increments the achievement by the specified number of steps.
	/// </summary>
	/// <param name="achievementID">Achievement to increment.</param>
	/// <param name="steps">number of steps to increment. Default is 1.</param>
	public abstract void IncrementAchievement( string achievementID, int steps = 1, Action<bool> callback = null );
	
	/// <summary>
	/// Check if user is authenticated
	/// </summary>
	public abstract bool isAuthenticated();
}
