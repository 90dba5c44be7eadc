// Stand-in for the Google Mobile Ads kit (namespaces GoogleMobileAds, GoogleMobileAds.Api). There is no ad network
// here: every load fails with "No fill" and nothing is ever shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender { Unknown, Male, Female }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>One ad request, made with AdRequest.Builder. Its targeting only matters to an ad network, and there
	/// is none here, so the builder keeps none of it.</summary>
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder AddKeyword(string keyword) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { return this; }

			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		readonly string adUnitId;
		bool destroyed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		/// <summary>No network answers, so the request fails at once with "No fill".</summary>
		public void LoadAd(AdRequest request)
		{
			if (destroyed) return;
			Debug.Log("GoogleMobileAds interstitial " + adUnitId + ": no fill");
			if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public bool IsLoaded() { return false; }

		/// <summary>Nothing is loaded, so nothing opens.</summary>
		public void Show() { }

		public void Destroy() { destroyed = true; }
	}
}
