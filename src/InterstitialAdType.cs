/// <summary>
/// Interstitial ad networks AdFactory can create.
/// </summary>
public enum InterstitialAdType
{
	Google
}
