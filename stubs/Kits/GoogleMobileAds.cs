// Stand-in for the Google Mobile Ads kit (namespaces GoogleMobileAds, GoogleMobileAds.Api). There is no ad network
// here: every load fails with "No fill" and nothing is ever shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds
{
	internal static class NamespaceMarker { }
}

namespace GoogleMobileAds.Api
{
	public enum Gender { Unknown, Male, Female }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>Targeting for one ad request, made with AdRequest.Builder.</summary>
	public class AdRequest
	{
		public List<string> TestDevices = new List<string>();
		public List<string> Keywords = new List<string>();
		public Dictionary<string, string> Extras = new Dictionary<string, string>();
		public Gender? Gender;
		public DateTime? Birthday;
		public bool? TagForChildDirectedTreatment;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
			public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
			public Builder SetGender(Gender gender) { request.Gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { request.Birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { request.TagForChildDirectedTreatment = tag; return this; }

			public AdRequest Build() { return request; }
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
