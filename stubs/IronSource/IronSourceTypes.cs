// Stands in for the IronSource SDK's small types: ad unit names, banner size and position, errors and placements.
public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
    public static string INTERSTITIAL { get { return "interstitial"; } }
    public static string BANNER { get { return "banner"; } }
}

public class IronSourceBannerSize
{
    /// <summary>
    /// Only BANNER exists here; the IronSource SDK class also has LARGE, RECTANGLE and SMART, and a
    /// public constructor for a custom width and height.
    /// </summary>
    public static IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");

    private readonly string description;

    private IronSourceBannerSize(string description)
    {
        this.description = description;
    }

    public override string ToString()
    {
        return description;
    }
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class IronSourcePlacement
{
    private readonly string placementName;

    public IronSourcePlacement(string placementName)
    {
        this.placementName = placementName;
    }

    public string getPlacementName()
    {
        return placementName;
    }
}
