// Stand-in for the ad service's SDK (the service is not here): no ad is shown and no report is
// sent; each call prints what it was asked.
using System;

public static class AdSDK
{
    public static void PreloadInterstitialAd()
    {
        Console.WriteLine("ad: preload interstitial");
    }

    public static void ShowInterstitialAd()
    {
        Console.WriteLine("ad: show interstitial");
    }

    public static void SendCrash(string message, string stackTrace)
    {
        Console.WriteLine("crash report: " + message + "\n" + stackTrace);
    }
}
