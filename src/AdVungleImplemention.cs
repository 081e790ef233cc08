/*
 * Plays Vungle ads through AdInterface. Init starts the SDK with the app ID and subscribes to its
 * ad-finished event. Setting showInterstitial to true plays an ad only when the SDK reports one
 * available, and a fully watched ad raises onInterstitialClosed. Banner state is stored but never
 * shown.
 */
using UnityEngine;
using System;
public class AdVungleImplemention : AdInterface {

    private string _appID;
    private bool _showBanner;
    private bool _showInterstitial;

    public event Action onInterstitialClosed;

    public void Init(string appID)
    {
        _appID = appID;

        Vungle.init( _appID , "" , "" );
        // The handler stays subscribed for the object's lifetime, and calling Init again would add
        // it a second time.
        Vungle.onAdFinishedEvent += onAdFinishedEvent;

        Debug.Log( "AdVungleImplemention init:\n" + "appID = " + appID );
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
            _showInterstitial = value;

            if ( _showInterstitial )
            {
                Debug.Log( "_showInterstitial" );

                if ( isInterstitialLoaded )
                {
                    Vungle.playAd(true , "user-tag" , 6 );
                }
                
            }

        }
        get
        {
            return _showInterstitial;
        }
    }


    private void onAdFinishedEvent( AdFinishedEventArgs arg )
    {
        Debug.Log( "onAdFinishedEvent. watched: " + arg.TimeWatched + ", length: " + arg.TotalDuration + ", isCompletedView: " + arg.IsCompletedView );
        // Partial views are logged but raise nothing, so listeners hear only of completed views.
        if ( arg.IsCompletedView )
        {
            onInterstitialClosed();
        }
    }

    public bool isInterstitialLoaded
    {
        get
        {
            return Vungle.isAdvertAvailable();

        }
    }
}
