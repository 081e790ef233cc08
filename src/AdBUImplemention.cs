/*
 * Wraps the static AdBUManager native bridge behind AdInterface for banner and interstitial ads.
 * Init starts the native SDK, requests both ad kinds, then hides the banner. The properties store
 * the requested state and pass show or hide calls to the bridge.
 */
using UnityEngine;
public class AdBUImplemention : AdInterface {

    private bool _showBanner;
    private bool _showInterstitial;


    public void Init(string appID, string bannerID, string interstitialID)
    {
        AdBUManager.initAD( appID );
        AdBUManager.requestBanner( bannerID );
        AdBUManager.requesInterstitial( interstitialID );
        // This goes through the setter, so the native hide call is made right after the banner
        // request.
        showBanner = false;
    }

    public bool showBanner
    {
        set
        {
            _showBanner = value;
            if ( showBanner )
            {
                AdBUManager.showBanner();
            }
            else
            {
                AdBUManager.hideBanner();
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

            if ( _showInterstitial )
            {
                Debug.Log( "_showBUInterstitial" );
                AdBUManager.showInterstitial();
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
            return true;
        }
    }
}
