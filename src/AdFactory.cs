using System;


/// <summary>
/// Only Google interstitials can be created. Any other interstitial type throws
/// NotSupportedException.
/// </summary>
public static class AdFactory
{

    /// <summary>
    /// Creates a new Interstitial Ad
    /// </summary>
    /// <returns>Ad object</returns>
    /// <param name="type">Ad type</param>
    /// <param name="adUnitId">Ad unit id</param>
    public static BaseInterstitialAd CreateInterstitialAd(InterstitialAdType type, string adUnitId)
    {
        switch (type)
        {
            case InterstitialAdType.Google:
                return new GoogleInterstitialAd(adUnitId);
            default:
                throw new NotSupportedException("Interstitial with Type of " + type + " doesn't have implementation");
        }
    }

    /// <summary>
    /// Creates a new Banner Ad
    /// </summary>
    /// <returns>Ad object</returns>
    /// <param name="type">Ad Type</param>
    public static BaseBannerAd CreateBannerAd(BannerAdType type)
    {
        switch (type)
        {
            // Banner creation always throws, including for the Google type, so no banner instance
            // is ever returned.
            case BannerAdType.Google:
                throw new NotSupportedException("Banner with Type of " + type + " doesn't have implementation");
            default:
                throw new NotSupportedException("Banner with Type of " + type + " doesn't have implementation");
        }
    }
}
