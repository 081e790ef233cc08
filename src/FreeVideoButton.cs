/*
 * Asks the ad manager to play a rewarded interstitial and reports a reward once it closes.
 * VideoButton sets the shared videoWait flag when an ad is ready, otherwise shows a loading
 * pop-up. While enabled, the component listens to onInterstitialClosed; the handler runs
 * VideoSuccess only if videoWait was set, then clears it. VideoSuccess shows the count message and
 * bumps a PlayerPrefs view counter that is sent to analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Oblador.Template;


public  class FreeVideoButton : MonoBehaviour
{

    /// <summary>
    /// Static, so one pending request is shared by all instances.
    /// </summary>
    public static bool videoWait=false;
    public Text countText;
    int getCount =1;

	// Use this for initialization
	void Start () {
      if(countText!=null )
        countText.text = "x" + getCount;
		if(InterfaceManager.IsFakeGame==true)
		{
			gameObject.SetActive (false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void VideoButton ()
        {
		
		if(AdManager.Instance)
           {
            if(AdManager.Instance.isEncouragedInterstitial)
               {
                AdManager.Instance.showEncouragedInterstitial = true;
                videoWait = true;
                }
            else
            {
                PopUpPanel.Show (Localization.Get("视频正在加载中，请稍后再试"));
            }
           }
		else
		{
			PopUpPanel.Show (Localization.Get("视频正在加载中，请稍后再试"));
		}
	}
		    
		
	//视频成功播放，发放钥匙
    void VideoSuccess()
    {
	
            PopUpPanel.Show(string.Format(Localization.Get("恭喜获得{0}个钥匙"), getCount));
		
		//统计
		int watchVideo = PlayerPrefs.GetInt("WatchVideoFreeKey",0);
		// For example, a stored 2 becomes 3 and is logged as FreeKey:3.
		watchVideo++;
		HLAnalyst.Event("WatchVideo","FreeKey:"+watchVideo);
		PlayerPrefs.SetInt("WatchVideoFreeKey",watchVideo);
		PlayerPrefs.Save();
    }

    void OnEnable()
    {
        
        if (AdManager.Instance)
        {
            AdManager.Instance.onInterstitialClosed += HandleonInterstitialClosed;
        }
    }

    void OnDisable()
    {
        if (AdManager.Instance)
        {
            AdManager.Instance.onInterstitialClosed -= HandleonInterstitialClosed;
        }
		videoWait = false;
    }

    void HandleonInterstitialClosed()
    {
        if (videoWait)
        {
            VideoSuccess();
        }
	    videoWait = false;
    }
}
