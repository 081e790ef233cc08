/*
 * Implements AdInterface for Unity Ads without any SDK calls. Init stores and logs the app ID,
 * showBanner keeps the assigned value, assigning showInterstitial has no effect, and
 * isInterstitialLoaded is always false. Neither of its two events is raised in this class.
 */
using System;
using UnityEngine;
public class AdUnityImplemention : AdInterface {

    private string _appID;
    private bool _showBanner;
    private bool _showInterstitial;
    
    public event Action onInterstitialClosed;
    public event Action onInterstitialNotFinishClosed;
    public void Init(string appID)
    {
        _appID = appID;

        Debug.Log( "AdUnityImplemention init:\n" + "appID = " + appID );
    }

    public bool showBanner
    {
        set
        {
            _showBanner = value;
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
            return false;
        }
    }
}
