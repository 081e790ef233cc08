/*
 * Adapts the full-screen video to AdInterface. Init requests the video, any assignment to
 * showInterstitial, true or false, shows it, and isInterstitialLoaded reports true without asking
 * the native side.
 */
using UnityEngine;
public class AdBUVideoImplemention : AdInterface {

    
    public void Init( string fullscreenVideoID )
    {
        AdBUManager.requesFullScreenVideoAD(fullscreenVideoID);
    }

    public bool showBanner
    {
        set
        {
        }
        get
        {
            return false;
        }
    }

    public bool showInterstitial
    {
        set
        {
            AdBUManager.showFullscreenVideoAd();
        }
        get
        {
            return false;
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
