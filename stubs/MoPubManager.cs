// Stand-in for the MoPub ad service: no network and no real ad. Loading marks an ad unit ready;
// showing a ready unit prints one line naming it and uses it up.
using System;
using System.Collections.Generic;

public static class MoPubManager
{
    public static string interstitial_MM = "interstitial_MM", interstitial_GO = "interstitial_GO";
    public static readonly HashSet<string> ready = new HashSet<string>();

    public static void Load_Interstitial(string adUnit)
    {
        ready.Add(adUnit);
    }

    public static void Show_Interstitial(string adUnit)
    {
        if (ready.Remove(adUnit))
        {
            Console.WriteLine("ad " + adUnit);
        }
    }
}
