// Stand-in for the Google Play Games kit (namespaces GooglePlayGames, GooglePlayGames.BasicApi). No player is ever
// signed in, so every call reports failure through its callback and changes nothing.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get { if (instance == null) instance = new PlayGamesPlatform(); return instance; }
		}

		public static PlayGamesPlatform Activate()
		{
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform activated");
			return Instance;
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: not signed in, can't increment " + achievementID);
			if (callback != null) callback(false);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	internal static class NamespaceMarker { }
}
