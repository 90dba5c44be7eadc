/*
 * Implements the achievements interface through Unity's Social API backed by Google Play Games.
 * Initialization must run first so that Social calls reach Play Games. Each call passes an empty
 * callback when none is given, so the platform always receives a delegate.
 */
using UnityEngine;
using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class AndroidAchievements : Achievements
{
	public AndroidAchievements() {}
	
	public override void Initialization()
	{
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}
	
	public override void Login( Action<bool> callback = null )
	{
		if( callback != null )
		{
			Social.localUser.Authenticate( callback );
		}
		else
		{
			Social.localUser.Authenticate( success => { } );
		}
	}
	
	public override void ShowNativeUI()
	{
		Social.ShowAchievementsUI();
	}
	
	public override void ReportProgress( string achievementID, double progress = 100.0, Action<bool> callback = null )
	{
		if( callback != null )
		{
			Social.ReportProgress( achievementID, progress, callback );
		}
		else
		{
			Social.ReportProgress( achievementID, progress, success => { } );
		}
	}
	
	public override void IncrementAchievement( string achievementID, int steps = 1, Action<bool> callback = null )
	{
		if( callback != null )
		{
			// Goes to the Play Games instance directly, since Unity's Social API has no
			// step-increment call.
			PlayGamesPlatform.Instance.IncrementAchievement( achievementID, steps, callback );
		}
		else
		{
			PlayGamesPlatform.Instance.IncrementAchievement( achievementID, steps, success => { } );
		}
	}
	
	public override bool isAuthenticated()
	{
		return Social.localUser.authenticated;
	}
}
