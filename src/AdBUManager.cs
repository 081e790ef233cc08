/*
 * Exposes the native ad functions of the iOS build as static C# methods. They cover SDK init,
 * requests for banner, interstitial, full-screen video and rewarded video, showing each kind, a
 * splash, and a native ad placed by screen fractions. Each public wrapper checks the platform
 * before calling into native code, so calls from the editor or other platforms have no effect.
 * Native-ad show and hide are also gated by canShowNativeAD, which only buildNativeAD sets, so
 * buildNativeAD must run first. Instance methods raise static C# events for interstitial results.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Static bridge to native functions linked into the iOS binary. Every wrapper returns early on
/// every other platform, where those symbols don't exist.
/// </summary>
public class AdBUManager:MonoBehaviour {
    /// <summary>
    /// Stays false until buildNativeAD has run on iOS, and showNativeAD and hideNativeAD do nothing
    /// while it is false. Nothing here resets it.
    /// </summary>
    public static bool canShowNativeAD = false;

    /// <summary>
    /// "__Internal" binds these declarations to symbols linked statically into the app binary
    /// rather than to a separate library, and CharSet.Auto leaves string marshalling to the
    /// runtime's platform default.
    /// </summary>
    [DllImport("__Internal",CharSet=CharSet.Auto)]
    private static extern void _initAD(string appID );
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _requestBanner( string bannerID );
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _requesInterstitial( string interstitialID );
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _showSplash(string splashID);
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _requesFullScreenVideoAD(string fullscreenVideoID);
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _requesRewardedVideoAd( string rewardedVideoID );

    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _showBanner();
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _hideBanner();

    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _showInterstitial();
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _showFullscreenVideoAd();
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _showRewardedVideoAd();

    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern bool _isRewardVideoLoaded();
    
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _buildNativeAD(string nativeID);
    /// <summary>
    /// The arguments are fractions of the canvas size, not pixels, and BUNativeADView computes
    /// them.
    /// </summary>
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _showNativeAD( float centerXOfScreenScale, float centerYOfScreenScale, float widthOfScreenScale, float heightOfScreenScale );
    [DllImport("__Internal", CharSet = CharSet.Auto)]
    private static extern void _hideNativeAD();

    /// <summary>
    /// These are static, so subscribers hear results whichever AdBUManager component receives the
    /// callback, and they stay subscribed until removed.
    /// </summary>
    public static event Action onInterstitialClosed;
    public static event Action onInterstitialNotFinishClosed;

    /// <summary>
    /// Raises onInterstitialClosed only when it has subscribers, because invoking a null delegate
    /// would throw. The log runs either way.
    /// </summary>
    public void InterstitialFinish()
    {
        if ( onInterstitialClosed != null )
        {
            onInterstitialClosed();
        }
        Debug.Log("buRewardFinish");
    }

    /// <summary>
    /// Follows the same pattern as InterstitialFinish for the not-finished case and raises
    /// onInterstitialNotFinishClosed.
    /// </summary>
    public void InterstitialNotFinish()
    {
        if ( onInterstitialNotFinishClosed != null )
        {
            onInterstitialNotFinishClosed();
        }
        Debug.Log("buRewardNotFinish");
    }
    //init method
    public static void initAD( string appID )
    {
        // Only iOS links the __Internal entry points; every other platform returns here.
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _initAD(appID);
    }

    public static void requestBanner( string bannerID )
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _requestBanner( bannerID );
    }
    public static void requesInterstitial( string interstitialID )
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _requesInterstitial( interstitialID );
    }
    /// <summary>
    /// Takes the splash ID and shows it in one call, with no separate request step as the other ad
    /// kinds have.
    /// </summary>
    public static void showSplash( string splashID )
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _showSplash( splashID );
    }
    /// <summary>
    /// This only loads the full-screen video, and showFullscreenVideoAd displays it later.
    /// </summary>
    public static void requesFullScreenVideoAD( string fullscreenVideoID )
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _requesFullScreenVideoAD(fullscreenVideoID);
    }

    public static void requesRewardedVideoAd( string rewardedVideoID )
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _requesRewardedVideoAd(rewardedVideoID);
    }

    //show
    public static void showBanner()
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _showBanner();
    }
    public static void hideBanner()
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _hideBanner();
    }
    public static void showInterstitial()
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _showInterstitial();
    }
    public static void showFullscreenVideoAd()
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _showFullscreenVideoAd();
    }
    public static void showRewardedVideoAd()
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _showRewardedVideoAd();
    }

    //状态
    public static bool isRewardVideoLoaded()
    {
        // Reports false off iOS so that callers treat the rewarded video as unavailable there.
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return false;
        }
        return _isRewardVideoLoaded();
    }


    public static void buildNativeAD( string nativeID )
    {
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _buildNativeAD(nativeID);
        // Only set after a real build call, so off iOS native ads stay disabled.
        canShowNativeAD = true;
    }

    /// <summary>
    /// The flag is checked before the platform, and both must pass, so a call made before
    /// buildNativeAD is silently ignored.
    /// </summary>
    public static void showNativeAD( float centerXOfScreenScale, float centerYOfScreenScale, float widthOfScreenScale, float heightOfScreenScale )
    {
        if ( canShowNativeAD == false )
        {
            return;
        }
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _showNativeAD(centerXOfScreenScale, centerYOfScreenScale, widthOfScreenScale, heightOfScreenScale);
    }

    /// <summary>
    /// Gated like showNativeAD, so hiding before any native ad was built does nothing.
    /// </summary>
    public static void hideNativeAD()
    {
        if ( canShowNativeAD == false )
        {
            return;
        }
        if ( Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }
        _hideNativeAD();
    }
}
