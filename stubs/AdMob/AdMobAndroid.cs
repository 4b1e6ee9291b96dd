// Stand-in for the ad plugin (there is no ad service here): a banner request is printed, and
// nothing is shown.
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
    public static void createBanner(string adUnitId, AdMobAndroidAd adType, AdMobAdPlacement placement)
    {
        Console.WriteLine("Ad banner requested: " + adUnitId + " " + adType + " " + placement);
    }
}
