// Stand-in for the Google Mobile Ads (AdMob) SDK: a load makes the ad ready, a show prints and the close comes back on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("320x50"), Leaderboard = new AdSize("728x90");
        readonly string size;
        AdSize(string size) { this.size = size; }
        public override string ToString() { return size; }
    }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is dropped, so the built request carries nothing. AdMob's builder
            /// records the id so that device is served test ads.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        readonly string id;
        readonly AdSize size;
        readonly AdPosition position;

        // The player never closes the stand-in's banner.
        public event EventHandler AdClosed { add { } remove { } }
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            id = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(id))
                AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "banner: no ad unit id" });
            else
                Debug.Log("AdMob banner loaded: " + id);
        }

        public void Show() { Debug.Log("AdMob banner shown: " + id + " " + size + " at " + position); }
        public void Hide() { Debug.Log("AdMob banner hidden: " + id); }
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded;

        public event EventHandler AdClosed, AdOpened;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public InterstitialAd(string adUnitId) { id = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // Becomes ready at once, inside the call, when an id is given. AdMob loads over the
            // network and reports later.
            loaded = !string.IsNullOrEmpty(id);
            if (!loaded)
                AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "interstitial: no ad unit id" });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) { Debug.Log("AdMob interstitial not loaded: " + id); return; }
            loaded = false;
            Debug.Log("AdMob interstitial shown: " + id);
            AdOpened?.Invoke(this, EventArgs.Empty);
            Host.Post(() => AdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy() { loaded = false; }
    }
}
