/*
 * No-op achievements implementation: every call returns at once, no callback is ever invoked, and
 * isAuthenticated always reports false, so a caller waiting on a Login callback gets no answer.
 */
using UnityEngine;
using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class NullAchievements : Achievements
{
	public NullAchievements() {}
	
	public override void Initialization() { }
	
	public override void Login( Action<bool> callback = null ) { }
	
	public override void ShowNativeUI() { }
	
	public override void ReportProgress( string achievementID, double progress = 100.0, Action<bool> callback = null ) { }
	
	public override void IncrementAchievement( string achievementID, int steps = 1, Action<bool> callback = null ) { }
	
	public override bool isAuthenticated() { return false; }
}
