// Stand-in for the Evlanix ads SDK: init makes each interstitial ready; a present prints and its dismiss reaches EvlanixAdsManager on a later frame.
using UnityEngine;

public static class EvlanixAdsUnity
{
    public enum HLADAdSize { HLADAdSizeSmartBannerPortrait }

    static bool interstitial, splash, button;

    public static void initBanner(string adUnitId, HLADAdSize size) { Debug.Log("Evlanix banner loaded: " + adUnitId + " " + size); }
    public static void setBannerHidden(bool hidden) { Debug.Log(hidden ? "Evlanix banner hidden" : "Evlanix banner shown"); }

    public static void initInterstitial(string adUnitId) { interstitial = Load("interstitial", adUnitId); }
    public static void initInterstitialSplash(string adUnitId) { splash = Load("splash interstitial", adUnitId); }
    public static void initInterstitialButton(string adUnitId) { button = Load("button interstitial", adUnitId); }

    public static bool isInterstitialReady() { return interstitial; }
    public static bool isInterstitialSplashReady() { return splash; }
    public static bool isInterstitialButtonReady() { return button; }

    public static void presentInterstitial() { Present(ref interstitial, "interstitial", "_interstitialDidDismissScreen"); }
    public static void presentInterstitialSplash() { Present(ref splash, "splash interstitial", "_interstitialSplashDidDismissScreen"); }
    public static void presentInterstitialButton(string positionTag) { Present(ref button, "button interstitial at " + positionTag, "_interstitialButtonDidDismissScreen"); }

    static bool Load(string what, string id)
    {
        bool ok = !string.IsNullOrEmpty(id);
        Debug.Log("Evlanix " + what + (ok ? " loaded: " + id : " failed: no ad unit id"));
        return ok;
    }

    static void Present(ref bool ready, string what, string dismiss)
    {
        if (!ready) { Debug.Log("Evlanix " + what + " not ready"); return; }
        ready = false;
        Debug.Log("Evlanix shows the " + what);
        Host.QueueSendMessage("EvlanixAdsManager", dismiss, "");
    }
}
