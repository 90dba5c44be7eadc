/*
 * Adapts a Google Mobile Ads interstitial to the shared interstitial base. The constructor creates
 * the native ad and subscribes to all six of its events, and each handler re-raises the matching
 * base delegate when one is assigned. LoadAd translates an AdCriteria into a Google AdRequest,
 * while IsLoaded, Show and Destroy forward to the wrapped ad. Callers load, wait for AdLoaded or
 * poll IsLoaded, then Show, and Destroy when done.
 */
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;


public class GoogleInterstitialAd : BaseInterstitialAd
{
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    public GoogleInterstitialAd(string adUnitId)
    {
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

        // Handlers are attached once here, so the public delegates can be assigned at any time
        // before the events fire.
        interstitial.AdClosed += new EventHandler<EventArgs>(HandleAdClosed);
        interstitial.AdClosing += new EventHandler<EventArgs>(HandleAdClosing);
        interstitial.AdFailedToLoad += new EventHandler<AdFailedToLoadEventArgs>(HandleAdFailedToLoad);
        interstitial.AdLeftApplication += new EventHandler<EventArgs>(HandleAdLeftApplication);
        interstitial.AdLoaded += new EventHandler<EventArgs>(HandleAdLoaded);
        interstitial.AdOpened += new EventHandler<EventArgs>(HandleAdOpened);
    }


    #region GoogleMobileAds

    //Below are the available events from GoogleMobileAds

    /// <summary>
    /// Wireup event handlers to raise Ad Event messages
    /// </summary>
    private void HandleAdOpened(object sender, EventArgs e)
    {
        if (AdOpened != null)
            AdOpened();
    }

    private void HandleAdLoaded(object sender, EventArgs e)
    {
        if (AdLoaded != null)
            AdLoaded();
    }

    private void HandleAdLeftApplication(object sender, EventArgs e)
    {
        if (AdLeftApplication != null)
            AdLeftApplication();
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        // Only the failure message string reaches listeners; the rest of the event arguments is
        // dropped.
        if (AdFailedToLoad != null)
            AdFailedToLoad(e.Message);
    }

    private void HandleAdClosing(object sender, EventArgs e)
    {
        if (AdClosing != null)
            AdClosing();
    }

    private void HandleAdClosed(object sender, EventArgs e)
    {
        if (AdClosed != null)
            AdClosed();
    }

    # endregion GoogleMobileAds


    public override void LoadAd(AdCriteria request)
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        // The test device, keyword and extra collections are iterated without null checks, so
        // AdCriteria must supply them non-null, even if empty.
        foreach (var testDevice in request.testDevices)
        {
            builder.AddTestDevice(testDevice);
        }
        foreach (var keyword in request.keywords)
        {
            builder.AddKeyword(keyword);
        }
        foreach (var extra in request.extras.Keys)
        {
            builder.AddExtra(extra, request.extras[extra]);
        }
        // Gender, birthday and the child-directed flag are optional; each is copied only when set,
        // otherwise the builder's default stands.
        if (request.gender != null)
        {
            switch (request.gender)
            {
                case AdCriteria.Gender.Unknown:
                    builder.SetGender(global::GoogleMobileAds.Api.Gender.Unknown);
                    break;
                case AdCriteria.Gender.Male:
                    builder.SetGender(global::GoogleMobileAds.Api.Gender.Male);
                    break;
                case AdCriteria.Gender.Female:
                    builder.SetGender(global::GoogleMobileAds.Api.Gender.Female);
                    break;
                default:
                    break;
            }
        }
        if (request.birthday != null)
            builder.SetBirthday((DateTime)request.birthday);
        if (request.tagForChildDirectedTreatment != null)
            builder.TagForChildDirectedTreatment((bool)request.tagForChildDirectedTreatment);
        // Loading is asynchronous; the outcome arrives through HandleAdLoaded or
        // HandleAdFailedToLoad.
        interstitial.LoadAd(builder.Build());
    }

    public override bool IsLoaded()
    {
        return interstitial.IsLoaded();
    }

    public override void Show()
    {
        interstitial.Show();
    }

    public override void Destroy()
    {
        interstitial.Destroy();
    }
}
