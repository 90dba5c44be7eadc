/// <summary>
/// Banner ad networks known to AdFactory.
/// </summary>
public enum BannerAdType
{
	Google
}
