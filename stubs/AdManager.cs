// Stand-in for the ad service: prints that an ad is shown and counts the ads shown.
using System;

public class AdManager
{
    public static readonly AdManager Instance = new();
    public int AdsShown;

    public void CallAds()
    {
        AdsShown++;
        Console.WriteLine("An ad is shown (" + AdsShown + " so far).");
    }
}
