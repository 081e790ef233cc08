// Stand-in for the Facebook Audience Network SDK: a load calls the ad's loaded delegate, a show prints and the close delegate runs on a later frame.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public static class AdSettings
    {
        public static void AddTestDevice(string deviceIdHash) { Debug.Log("Audience Network test device: " + deviceIdHash); }
    }

    public enum AdSize { BANNER_HEIGHT_50, BANNER_HEIGHT_90 }

    public class AdView
    {
        readonly string id;
        readonly AdSize size;

        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size)
        {
            id = placementId;
            this.size = size;
        }

        public void Register(GameObject gameObject) { }

        /// <summary>
        /// Succeeds or fails at once, inside this call, depending only on whether a placement id
        /// was given. The Audience Network SDK loads over the network and calls these delegates
        /// later.
        /// </summary>
        public void LoadAd()
        {
            if (string.IsNullOrEmpty(id)) AdViewDidFailWithError?.Invoke("banner: no placement id");
            else AdViewDidLoad?.Invoke();
        }

        public void Show(double y) { Debug.Log("Audience Network banner " + id + " " + size + " at y " + y); }
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded;

        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) { id = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            loaded = !string.IsNullOrEmpty(id);
            if (loaded) InterstitialAdDidLoad?.Invoke();
            else InterstitialAdDidFailWithError?.Invoke("interstitial: no placement id");
        }

        public void Show()
        {
            if (!loaded) { Debug.Log("Audience Network interstitial not loaded: " + id); return; }
            loaded = false;
            Debug.Log("Audience Network interstitial shown: " + id);
            InterstitialAdWillLogImpression?.Invoke();
            Host.Post(() => InterstitialAdDidClose?.Invoke());
        }

        public void Dispose() { loaded = false; }
    }
}
