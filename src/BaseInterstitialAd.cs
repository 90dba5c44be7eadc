using System;


/// <summary>
/// Platform-neutral interstitial. Subclasses forward native ad events to these delegates.
/// </summary>
public abstract class BaseInterstitialAd
{
    /// <summary>
    /// Plain delegate fields, so assigning with "=" replaces earlier listeners. Each may be null
    /// and must be checked before invoking.
    /// </summary>
    public System.Action AdLoaded;
    public System.Action<String> AdFailedToLoad;
    public System.Action AdOpened;
    public System.Action AdClosing;
    public System.Action AdClosed;
    public System.Action AdLeftApplication;


    public BaseInterstitialAd()
    {
    }

    /// <summary>
    /// Finishes loading ads to the Interstitial object and makes it ready to show. 
    /// Call this method from the event listener since each ad can only be started up once
    /// </summary>
    /// <param name="request">AdCriteria</param>
    public abstract void LoadAd(AdCriteria request);


    /// <summary>
    /// Checks to see if the interstitial has an ad loaded and is ready to be shown.
    /// </summary>
    /// <returns><c>true</c>, if loaded, <c>false</c> otherwise.</returns>
    public abstract bool IsLoaded();

    /// <summary>
    /// Shows the loaded interstitial ad, if any.
    /// </summary>
    public abstract void Show();

    /// <summary>
    /// Releases the Interstitial
    /// </summary>
    public abstract void Destroy();
}
