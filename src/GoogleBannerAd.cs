/*
 * Google Mobile Ads banner type that adds no members to its base.
 */
using GoogleMobileAds;
using GoogleMobileAds.Api;


public class GoogleBannerAd : BaseBannerAd
{
    public GoogleBannerAd() : base()
    {
    }
}
