/*
 * Relays ad notifications to static C# events. Each private method raises the event with the same
 * name minus the leading underscore, and only when that event has subscribers. Each of the eleven
 * events has exactly one relay. Because the events are static, listeners receive them whichever
 * instance of the component runs the method.
 */
using UnityEngine;
using System;

public class EvlanixAdsManager:MonoBehaviour{
    /// <summary>
    /// Banner-view notifications for received, failed to receive, and leaving the app.
    /// </summary>
    public static event Action adViewDidReceiveAd;
    public static event Action adViewDidFailToReceiveAd;
    public static event Action adViewWillLeaveApplication;

    /// <summary>
    /// Interstitial lifecycle notifications, plus the splash and button dismissals.
    /// </summary>
    public static event Action interstitialDidReceiveAd;
    public static event Action interstitialDidFailToReceiveAd;
    public static event Action interstitialWillPresentScreen;
    public static event Action interstitialWillDismissScreen;
    public static event Action interstitialDidDismissScreen;
    public static event Action interstitialWillLeaveApplication;
    public static event Action interstitialSplashDidDismissScreen; 
    public static event Action interstitialButtonDidDismissScreen;

    /// <summary>
    /// The null check is needed because invoking an event with no subscribers would throw a
    /// NullReferenceException. The same check guards every relay below.
    /// </summary>
    private void _interstitialButtonDidDismissScreen()
    {
        if ( interstitialButtonDidDismissScreen != null )
        {
            interstitialButtonDidDismissScreen();
        }
    }

    private void _interstitialSplashDidDismissScreen()
    {
        if ( interstitialSplashDidDismissScreen != null )
        {
            interstitialSplashDidDismissScreen();
        }
    }

    private void _interstitialWillLeaveApplication()
    {
        if ( interstitialWillLeaveApplication != null )
        {
            interstitialWillLeaveApplication();
        }
    }
    
    private void _interstitialDidDismissScreen()
    {
        if ( interstitialDidDismissScreen != null )
        {
            interstitialDidDismissScreen();
        }
    }

    private void _interstitialWillDismissScreen()
    {
        if ( interstitialWillDismissScreen != null )
        {
            interstitialWillDismissScreen();
        }
    }

    private void _interstitialWillPresentScreen()
    {
        if ( interstitialWillPresentScreen != null )
        {
            interstitialWillPresentScreen();
        }
    }

    private void _interstitialDidFailToReceiveAd()
    {
        if ( interstitialDidFailToReceiveAd != null )
        {
            interstitialDidFailToReceiveAd();
        }
    }
    

    /// <summary>
    /// The three banner-view relays start here and follow the same pattern.
    /// </summary>
    private void _adViewDidReceiveAd()
    {
        if ( adViewDidReceiveAd != null )
        {
            adViewDidReceiveAd();
        }
    }

    private void _adViewDidFailToReceiveAd()
    {
        if ( adViewDidFailToReceiveAd != null )
        {
            adViewDidFailToReceiveAd();
        }
    }

    private void _adViewWillLeaveApplication()
    {
        if ( adViewWillLeaveApplication != null )
        {
            adViewWillLeaveApplication();
        }
    }


     /// <summary>
     /// Relays interstitialDidReceiveAd. It sits apart from the other interstitial relays but works
     /// the same way.
     /// </summary>
     private void _interstitialDidReceiveAd()
     {
         if ( interstitialDidReceiveAd != null )
         {
             interstitialDidReceiveAd();
         }
     }



}
