// Stand-in for the ad plugin (there is no ad service here): a banner request is recorded and
// printed, and nothing is shown.
using System;

public enum AdMobAndroidAd
{
    SmartBanner
}

public enum AdMobAdPlacement
{
    bottom
}

public static class AdMobAndroid
{
    /// <summary>
    /// The last banner request: ad unit id, kind and placement.
    /// </summary>
    public static string LastBanner { get; private set; }

    public static void createBanner(string adUnitId, AdMobAndroidAd adType, AdMobAdPlacement placement)
    {
        LastBanner = adUnitId + " " + adType + " " + placement;
        Console.WriteLine("Ad banner requested: " + LastBanner);
    }
}
