// Stand-in for the GameAnalytics kit (namespace GA: SettingsGA, API.Design, API.Business); events are only logged.
using UnityEngine;

namespace GA
{
	public static class SettingsGA
	{
		/// <summary>The keys only sign uploads, and nothing is uploaded here.</summary>
		public static void SetKeys(string gameKey, string secretKey) { }
	}

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName) { Debug.Log("GA design " + eventName); }
			public static void NewEvent(string eventName, float eventValue) { Debug.Log("GA design " + eventName + " " + eventValue); }
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Debug.Log("GA business " + eventName + " " + currency + " " + amount);
			}
		}
	}
}
