/*
 * Shows an interstitial ad on request. Each request destroys any previous ad, then creates and
 * loads a new one. A coroutine polls every 0.1 seconds and shows the ad once it has loaded.
 */
using UnityEngine;
using System.Collections;

public class PlayroomAdController : Singleton<PlayroomAdController> {
	private const string adUnitId = "ca-app-pub-0000000000000000/0000000000";
	
	private BaseInterstitialAd interstitial;
	
	public void tryToShowInterstitial(){
		if(this.interstitial != null){
			this.interstitial.Destroy();
			this.interstitial = null;
		}
		
		AdCriteria criteria = new AdCriteria();
		this.interstitial = AdFactory.CreateInterstitialAd(InterstitialAdType.Google, PlayroomAdController.adUnitId);
		this.interstitial.LoadAd(criteria);
		
		if(this.interstitial != null){
			// Stopping the coroutine by name first keeps a single poller running across repeated
			// requests.
			base.StopCoroutine("checkInterstitialLoaded");
			base.StartCoroutine("checkInterstitialLoaded");
		}
	}
	
	private IEnumerator checkInterstitialLoaded(){
		while(this.interstitial != null){
			if(this.interstitial.IsLoaded()){
				this.interstitial.Show();
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
