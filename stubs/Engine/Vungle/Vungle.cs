// Stand-in for the Vungle video ad SDK: init makes an advert available, playAd prints and ends in a completed view on a later frame, with the next advert available.
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
    public double TimeWatched, TotalDuration;
    public bool IsCompletedView;
}

public static class Vungle
{
    static bool available;

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string appId, string iosAppId, string winAppId)
    {
        available = !string.IsNullOrEmpty(appId + iosAppId + winAppId);
        Debug.Log("Vungle init: " + appId + (available ? ", advert available" : ", no app id"));
    }

    public static bool isAdvertAvailable() { return available; }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        if (!available) { Debug.Log("Vungle: no advert available"); return; }
        Debug.Log("Vungle plays an advert for " + user);
        Host.Post(() => onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { TimeWatched = 15, TotalDuration = 15, IsCompletedView = true }));
    }
}
