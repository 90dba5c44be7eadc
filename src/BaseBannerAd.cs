/// <summary>
/// Empty base for banner ads, with no members beyond a constructor.
/// </summary>
public abstract class BaseBannerAd
{
    public BaseBannerAd()
    {
    }
}
