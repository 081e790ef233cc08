// Stand-in for Tencent's GDT ad SDK: init loads, a shown interstitial prints, is dismissed on a later frame and leaves the next one ready.
using System;
using UnityEngine;

public static class GDTManager
{
    // The player never closes the stand-in's banner.
    public static event Action bannerViewWillCloseEvent { add { } remove { } }
    public static event Action interstitialDidDismissScreenEvent;

    internal static void Dismiss() { interstitialDidDismissScreenEvent?.Invoke(); }
}

public static class GDTUnity
{
    static bool ready;

    public static void initGDTView(string appKey, string placementId) { Debug.Log("GDT banner loaded: " + placementId); }
    public static void setAdsGDTViewHidden(bool hidden) { Debug.Log(hidden ? "GDT banner hidden" : "GDT banner shown"); }

    public static void initGDTInterstitial(string appKey, string placementId)
    {
        ready = !string.IsNullOrEmpty(placementId);
        Debug.Log("GDT interstitial " + (ready ? "loaded: " + placementId : "failed: no placement id"));
    }

    public static void showGDTInterstitial()
    {
        if (!ready) { Debug.Log("GDT interstitial not loaded"); return; }
        Debug.Log("GDT interstitial shown");
        Host.Post(GDTManager.Dismiss);
    }
}
