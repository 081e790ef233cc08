/*
 * Drives Audience Network banner and interstitial ads through AdInterface. Init registers a test
 * device, stores the IDs, creates and loads both ads and hides the banner. The interstitial is
 * rebuilt on every request, and isLoaded tracks whether the current one is ready through load
 * callbacks. Both ad objects register with AdManager.Instance.gameObject, so AdManager must exist
 * before Init.
 */
using UnityEngine;
using Oblador.Template;
using System;

using AudienceNetwork;

public class FaceBookImplemention : AdInterface
{
    private AdView adView;

    private bool _isPad;
    private string _bannerID;
    private string _interstitialID;
    private AudienceNetwork.InterstitialAd interstitialAd;
    private bool isLoaded;
    
    private bool _showBanner;
    private bool _showInterstitial;

    public event Action onInterstitialShowUnloaded;
    public event Action onInterstitialClosed;

    public void Init(string bannerID, string interstitialID)
    {
        AudienceNetwork.AdSettings.AddTestDevice("YOUR_TEST_DEVICE_HASH");

        _bannerID = bannerID;
        _interstitialID = interstitialID;

        RequestBanner();
        RequestInterstitial();
        showBanner = false;
    }

    public bool showBanner
    {
        set
        {
            // Hiding passes y = -10000 to Show, which moves the view off screen rather than
            // removing it, while showing places it at 0.
            _showBanner = value;
            if (showBanner)
            {
                if ( _isPad )
                {
                    adView.Show( 0 );
                }
                else
                {
                    adView.Show( 0 );
                }
            }
            else
            {
                adView.Show(-10000);
            }
        }
        get
        {
            return _showBanner;
        }
    }

    public bool showInterstitial
    {
        set
        {
            _showInterstitial = value;

            if (_showInterstitial)
            {
                Debug.Log("_showInterstitial");
                // isLoaded is cleared right after Show so the same ad is not shown twice, and the
                // next one loads after the close callback.
                if (isLoaded)
                {
                    interstitialAd.Show();
                    isLoaded = false;
                    
                }
                else
                {
                    if (onInterstitialShowUnloaded != null)
                    {
                        onInterstitialShowUnloaded();
                    }

                    RequestInterstitial();
                }

            }
            else
            {
                // Setting false also discards the current interstitial and starts a new load.
                RequestInterstitial();


            }
        }
        get
        {
            return _showInterstitial;
        }
    }

    public bool isInterstitialLoaded
    {
        get
        {
            return isLoaded;
        }
    }
    // 開始請求廣告
    private void RequestInterstitial()
    {

        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }

        isLoaded = false;
        interstitialAd = new InterstitialAd(_interstitialID);
        // Registration dereferences AdManager.Instance, so this throws if the manager does not
        // exist yet.
        interstitialAd.Register(AdManager.Instance.gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialAd.InterstitialAdDidLoad = delegate () {
            Debug.Log("Interstitial ad loaded.");
            // isLoaded is cleared when a request starts, so it tells of the current ad only.
            isLoaded = true;
        };
        // A failed load only logs and leaves isLoaded false, so a later show attempt raises
        // onInterstitialShowUnloaded and requests again.
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error) {
            Debug.Log("Interstitial ad failed to load with error: " + error);
        };
        interstitialAd.InterstitialAdWillLogImpression = delegate () {
            Debug.Log("Interstitial ad logged impression.");
        };
        interstitialAd.InterstitialAdDidClick = delegate () {
            Debug.Log("Interstitial ad clicked.");
        };
        // Closing notifies listeners and then rebuilds the interstitial so the next one starts
        // loading.
        interstitialAd.InterstitialAdDidClose = delegate () {
            if (onInterstitialClosed != null)
            {
                onInterstitialClosed();
            }

            RequestInterstitial();
        };
        // Loading starts only after every delegate is assigned, so the callbacks are in place
        // before any load result arrives.
        interstitialAd.LoadAd();
    }

    private void HandleAdInterstitialOpen(object sender, EventArgs e)
    {
        if (AdManager.Instance)
        {
            AdManager.Instance.admob_time = 0f;
        }
    }

    private void HandleAdInterstitialClosed(object sender, EventArgs e)
    {
        if (onInterstitialClosed != null)
        {
            onInterstitialClosed();
        }

        UnityEngine.Debug.Log("admob AdClosed");
        this.RequestInterstitial();
    }

    /// <summary>
    /// Builds a new AdView on each call, with the height raised from 50 to 90 when _isPad is true.
    /// </summary>
    private void RequestBanner()
    {

        
        AdSize adSize = AdSize.BANNER_HEIGHT_50;
        if (_isPad)
        {
            adSize = AdSize.BANNER_HEIGHT_90;
        }


        
        adView = new AdView(_bannerID, adSize);
        // Register the ad view game object
        adView.Register(AdManager.Instance.gameObject);

        // Set a delegate to get notified when the ad was loaded.
        adView.AdViewDidLoad = delegate () {
            Debug.Log("Ad view loaded.");
            // Assigning showBanner to itself reruns the setter, so the newly loaded view takes the
            // visible or off-screen position last requested.
            showBanner = showBanner;
        };

        // Set a delegate to get notified when the ad failed to load.
        adView.AdViewDidFailWithError = delegate (string error) {
            Debug.Log("Ad view failed to load with error: " + error);
        };

        // Set a delegate to get notified when the ad logs an impression.
        adView.AdViewWillLogImpression = delegate () {
            Debug.Log("Ad view logged impression.");
        };

        adView.AdViewDidClick = delegate () {
            Debug.Log("Ad view clicked.");
        };

        // Initiate a request to load an ad.
        adView.LoadAd();
    }
}
