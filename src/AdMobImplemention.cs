/*
 * Drives Google Mobile Ads banner and interstitial through AdInterface. Init picks the banner size
 * from the device model, stores the IDs, starts loading both ads and hides the banner. The
 * interstitial object is replaced on every request, so the field holds the newest ad and its
 * handlers. Ad requests read test device IDs from AdManager.Instance, which must exist before
 * Init.
 */
using UnityEngine;
using Oblador.Template;
using System;
using GoogleMobileAds.Api;
public class AdMobImplemention :AdInterface{ 

    private AdSize _adSize ;
    private bool _isPad;
    private string _bannerID;
    private string _interstitialID;
    private BannerView _bannerView;
    private InterstitialAd _interstitial;
    private bool _showBanner;
    private bool _showInterstitial;

    public event Action onInterstitialShowUnloaded;
    public event Action onInterstitialClosed;

    public void Init( string bannerID ,string interstitialID )
    {
        // A model string such as "iPad7,5" contains "iPad" and selects the larger Leaderboard
        // banner, while other models keep the standard Banner size.
        _isPad = SystemInfo.deviceModel.Contains("iPad");

        
        _adSize = AdSize.Banner;
        if ( _isPad )
        {
            _adSize = AdSize.Leaderboard;
        }

        _bannerID = bannerID;
        _interstitialID = interstitialID;

        RequestBanner();
        RequestInterstitial();
        // Runs the setter, which calls Hide on the view RequestBanner just created, so the banner
        // starts hidden.
        showBanner = false;

        Debug.Log( "AdMobImplemention init:\n" + "bannerID = " + _bannerID + "\n" + "interstitialID = " + _interstitialID );
    }

    public bool showBanner
    {
        set
        {
            _showBanner = value;
            if(showBanner)
            {
                _bannerView.Show();
            }
            else
            {
                _bannerView.Hide();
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

            if(_showInterstitial )
            {
                Debug.Log("_showInterstitial");
                // When the ad is not loaded, subscribers to onInterstitialShowUnloaded are told
                // and a fresh interstitial is requested in place of the pending one.
                if ( _interstitial.IsLoaded() )
                {
                    _interstitial.Show();
                }
                else
                {
                    if ( onInterstitialShowUnloaded != null )
                    {
                        onInterstitialShowUnloaded();
                    }

                    RequestInterstitial();
                }
                
            }
            else
            {
                // Setting false discards the current interstitial and loads a new one. The field
                // is nulled first so RequestInterstitial does not destroy it a second time.
                _interstitial.Destroy();
                _interstitial = null;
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
            return _interstitial.IsLoaded();
        }
    }
    // 開始請求廣告
    private void RequestInterstitial()
    {
        // Clean up interstitial ad before creating a new one.
        if (this._interstitial != null)
        {
            this._interstitial.Destroy();
        }

        // Create an interstitial.
        _interstitial = new InterstitialAd(_interstitialID );

        // Register for ad events.
        _interstitial.AdClosed += HandleAdInterstitialClosed;
        _interstitial.AdFailedToLoad += this.HandleAdInterstitialFailedToLoad;
        _interstitial.AdOpened += this.HandleAdInterstitialOpen;
        // Create an ad request.
        AdRequest request = this.CreateAdRequest();
        // Load the interstitial with the request.
        this._interstitial.LoadAd(request);
    }

    private void HandleAdBannerFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        UnityEngine.Debug.Log("admob banner AdFailedToLoad = " + e.Message);
    }

    private void HandleAdBannerClosed(object sender, EventArgs e)
    {
        UnityEngine.Debug.Log("admob banner AdClosed");
        // After the banner closes, a new ad is loaded and the banner is forced visible,
        // overwriting whatever showBanner held before.
        this.RequestBanner();
        showBanner = true;
    }

    private void HandleAdInterstitialOpen(object sender, EventArgs e)
    {
        // Resets admob_time on AdManager when an interstitial opens. The Unity object check skips
        // this if the manager is missing or destroyed.
        if (AdManager.Instance)
        {
            AdManager.Instance.admob_time = 0f;
        }
    }

    private void HandleAdInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        UnityEngine.Debug.Log("admob AdFailedToLoad = " + e.Message);
    }

    private void HandleAdInterstitialClosed(object sender, EventArgs e)
    {
        if (onInterstitialClosed != null)
        {
            onInterstitialClosed();
        }

        UnityEngine.Debug.Log("admob AdClosed");
        // Closing always preloads the next interstitial so the following show can succeed.
        this.RequestInterstitial();
    }

    private void RequestBanner()
    {
        // The view is built once and reused, and later calls only load a new ad into it, so its
        // handlers are not added twice.
        if ( _bannerView == null )
        {
            // Create a banner at the bottom of the screen.
            _bannerView = new BannerView(_bannerID, _adSize, AdPosition.Bottom);



            _bannerView.AdClosed += HandleAdBannerClosed;
            _bannerView.AdFailedToLoad += HandleAdBannerFailedToLoad;
        }

        // Load a banner ad.
        _bannerView.LoadAd(CreateAdRequest());
    }

    // Returns an ad request with the test devices.
    private AdRequest CreateAdRequest()
    {
        // The simulator is always registered, and the loop adds each ID in
        // AdManager.Instance.testDevices, which must be non-null.
        AdRequest.Builder builder = new AdRequest.Builder()
           .AddTestDevice("SIMULATOR");
        for (int i = 0; i < AdManager.Instance.testDevices.Length; i++)
        {
            builder.AddTestDevice(AdManager.Instance.testDevices[i]);
        }

        return builder.Build();
    }
}
