/*
 * Adapts the rewarded video from AdBUManager to AdInterface. Init requests it, any assignment to
 * showInterstitial plays it, and isInterstitialLoaded asks the native side whether it is ready.
 * Banner calls are ignored.
 */
using UnityEngine;
public class AdBURewardImplemention : AdInterface {


    public void Init(string rewardedVideoID )
    {
        AdBUManager.requesRewardedVideoAd(rewardedVideoID);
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
            AdBUManager.showRewardedVideoAd();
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
            return AdBUManager.isRewardVideoLoaded();
        }
    }
}
