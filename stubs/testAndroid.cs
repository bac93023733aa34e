// Stand-in for the Android bridge to ads, video ads, billing and the store page (not rebuilt): it keeps
// the ad flags, has no video, answers every purchase unpaid and prints what it is asked to do.
using System;
using UnityEngine;

public static class testAndroid
{
    static bool ads, featureview;

    public static void showAds() { ads = true; Console.WriteLine("ads: shown"); }
    public static void hideAds() { ads = false; Console.WriteLine("ads: hidden"); }
    public static bool isAdsShowing() { return ads; }

    public static void showFeatureview()
    {
        if (!featureview) Console.WriteLine("featureview: shown");
        featureview = true;
    }

    public static void hideFeatureview()
    {
        if (featureview) Console.WriteLine("featureview: hidden");
        featureview = false;
    }

    public static bool isVideoReady() { return false; }
    public static void ShowVideo() { Console.WriteLine("video: asked to show"); }
    public static void MoreGame() { Console.WriteLine("store: more games"); }
    public static void purchase(int id) { Console.WriteLine("purchase " + id + ": unpaid, nothing bought"); }
    public static void Exit() { Application.Quit(); }
}
