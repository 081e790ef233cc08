/*
 * Picks and drives ad networks for banners, interstitials, rewarded ads and splash interstitials,
 * based on a remote config object. Start subscribes to InterfaceManager's config event. Its
 * handler stores the config, creates the network implementations and picks default targets; while
 * the review status is 0 it sets only a shared dummy. Callers set InterstitialSafe to choose an
 * interstitial from a ranked list and per-network cooldown timers, which Update advances every
 * frame, then set showInterstitial to show it. Close events from the networks are relayed through
 * this class's own two events.
 */
using Oblador.Template;
using UnityEngine;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
    /// <summary>
    /// Ranks used by SortAdList; Left stands for _adHLImpl, the one network picked without a
    /// cooldown timer.
    /// </summary>
    public enum ADType
    {
        Admob,
        Unity,
        Vungle,
        FaceBook,
        Left,
    }
    /// <summary>
    /// Ranks used by ChineseSortAdList; only Admob, Unity, BuImp, BuSpash and BuVideo are ever
    /// written into chineseAdList, and only those five are handled by the selection code.
    /// </summary>
    public enum ChineseADType
    {
        Admob,
        GDT,
        Unity,
        Vungle,
        Mogo,
        Left,
        BuImp,
        BuSpash,
        BuVideo,
    }

    #region Ad
    /// <summary>
    /// Network implementations, created in HandleonInterfaceFinish. All stay null while the review
    /// status is 0, _adGDTImp stays null overseas and _facebookImp stays null in the domestic
    /// channel.
    /// </summary>
    private AdMobImplemention _admobImp;
    private AdBUImplemention _adBUImp;
    private AdBUSpashImplemention _adBUSpash;
    private AdBUVideoImplemention _adBUVideo;
    private AdBURewardImplemention _adBUReward;
    private FaceBookImplemention _facebookImp;
    private AdGDTImplemention _adGDTImp;
    private AdUnityImplemention _adUnityImp;
    private AdDummyImplemention _adDummyImp;
    private AdVungleImplemention _adVungleImp;
    private AdEvlanixImplemention _adHLImpl;
    /// <summary>
    /// Active targets that showBanner, showInterstitial and the rewarded members forward to; each
    /// points at one of the fields above or at a dummy.
    /// </summary>
    private AdInterface _targetAdBanner;
    private AdInterface _targetAdInterstitial;//穿插广告
    private AdInterface _targetAdEncouragedInterstitial;//激励广告

    #endregion

    /// <summary>
    /// Remote config delivered by InterfaceManager; null until HandleonInterfaceFinish runs, and
    /// the splash, button and rewarded-show members read it without a null check.
    /// </summary>
    public EvlanixInterface m_hlInterface;

    #region StatisticsValue
    /// <summary>
    /// Seconds since each network was last picked as the interstitial target, advanced in Update
    /// and reset to 0 when picked. Starting at 10000 lets the first pick pass any cooldown below
    /// that; mango_time and gdt_time are advanced but never compared here.
    /// </summary>
    public float admob_time = 10000;
    public float unityad_time = 10000;
    public float mango_time = 10000;
    public float facebook_time = 10000;
    public float vungle_time = 10000;
    public float gdt_time = 10000;
    /// <summary>
    /// Starts at 0, so ShowOverFullScreen waits one full period before its first ad.
    /// </summary>
    public float overFullScreenTime = 0;
    public float buImp_time = 10000;
    public float buSpash_time = 10000;
    public float buVideo_time = 10000;
    #endregion
    #region AppValue
    public string umengString = "";
    public string[] testDevices = { "d3e41ce43ee5dbbe4190699f2479ee28", "1bd5a47c9e5f6db4a3d869911ffa5cf0",
                                    "479df7b1bd4a4c3ccbe49c6124044a15", "bd158f8b26cc3b5c4bf4b7be2b61cc4c" ,
                                     "6babac2bcc4b5c0b1d2408479be54a8f","3e5be61410e3b1f8ec5aa11468958b59"};
    #endregion
    /// <summary>
    /// Ranked network order, rebuilt by SortAdList on every overseas InterstitialSafe set.
    /// </summary>
    private ADType[] adList=new ADType[5];
    private ChineseADType[] chineseAdList = new ChineseADType[6];
    /// <summary>
    /// Orders networks by their pop level from the config, lowest first, with ties kept in the
    /// fixed Admob, Unity, Vungle, FaceBook, Left order. The array is first filled with defaults;
    /// then each level from 0 to 999 is scanned and matching networks are written from index 0
    /// onward, stopping once five are placed. Example: admob 2, unityad 0, vungle 1, fb 3, left 4
    /// gives Unity, Vungle, Admob, FaceBook, Left. A level outside 0 to 999 is never matched, so
    /// the default in that slot stays.
    /// </summary>
    public void SortAdList()
    {
        int idx = 0;
        //默认
        adList[0]=ADType.Admob;
        adList[1] = ADType.Unity;
        adList[2] = ADType.Vungle;
        adList[3] = ADType.FaceBook;
        adList[4] = ADType.Left;

        for (int i = 0; i < 1000; i++)
        {
            if (m_hlInterface.admob_pop_level == i)
            {
                adList[idx] = ADType.Admob;
                idx++;
            }
            if (m_hlInterface.unityad_pop_level == i)
            {
                adList[idx] = ADType.Unity;
                idx++;
            }
            if (m_hlInterface.vungle_pop_level == i)
            {
                adList[idx] = ADType.Vungle;
                idx++;
            }
            if (m_hlInterface.fb_pop_level == i)
            {
                adList[idx] = ADType.FaceBook;
                idx++;
            }
            if (m_hlInterface.left_pop_level == i)
            {
                adList[idx] = ADType.Left;
                idx++;
            }
            if (idx >= 5)
            {
                return;
            }
        }
    }
    /// <summary>
    /// Same scan as SortAdList for the domestic channel, with the bu pop, splash and videoad levels
    /// in place of Vungle, FaceBook and Left; only the first five slots are filled or read.
    /// </summary>
    public void ChineseSortAdList()
    {
        int idx = 0;
        //默认
        chineseAdList[0] = ChineseADType.Admob;
        chineseAdList[1] = ChineseADType.Unity;
        chineseAdList[2] = ChineseADType.BuImp;
        chineseAdList[3] = ChineseADType.BuSpash;
        chineseAdList[4] = ChineseADType.BuVideo;

        for (int i = 0; i < 1000; i++)
        {
            if (m_hlInterface.admob_pop_level == i)
            {
                chineseAdList[idx] = ChineseADType.Admob;
                idx++;
            }
            if (m_hlInterface.unityad_pop_level == i)
            {
                chineseAdList[idx] = ChineseADType.Unity;
                idx++;
            }
            if (m_hlInterface.bu_pop_level == i)
            {
                chineseAdList[idx] = ChineseADType.BuImp;
                idx++;
            }
            if (m_hlInterface.bu_splash_level == i)
            {
                chineseAdList[idx] = ChineseADType.BuSpash;
                idx++;
            }
            if (m_hlInterface.bu_videoad_level == i)
            {
                chineseAdList[idx] = ChineseADType.BuVideo;
                idx++;
            }
            if (idx >= 5)
            {
                return;
            }
        }
    }
    /// <summary>
    /// Setting this picks the interstitial target but shows nothing. true uses the
    /// ctrl_*_pop_switch flags and false the ctrl_unsafe_* flags, both with the same cooldowns. The
    /// first network in ranked order whose flag is 1 and whose timer exceeds its cooldown wins, and
    /// its timer resets to 0; otherwise the dummy is chosen. Example: admob_time 35 with
    /// ctrl_admob_pop_time 30 picks Admob, and Admob is then skipped for the next 30 seconds.
    /// </summary>
    public bool InterstitialSafe
    {
        set
        {
            // The overseas and domestic channels rank different networks, and the domestic branch
            // ignores value.
            if (ServiceConfig.IsOverSea)
            {
                // Before config arrives, or with interstitials switched off, the dummy is chosen.
                if (m_hlInterface != null && m_hlInterface.ctrl_pop_switch == 1)
                {
                    if (value)
                    {
                        SortAdList();

                        for (int i = 0; i < 5; i++)
                        {
                            if (adList[i] == ADType.Admob)
                            {
                                if (m_hlInterface.ctrl_admob_pop_switch == 1)
                                {
                                    if (admob_time > m_hlInterface.ctrl_admob_pop_time)
                                    {
                                        admob_time = 0;
                                        _targetAdInterstitial = _admobImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.Unity)
                            {

                                if (m_hlInterface.ctrl_unityad_pop_switch == 1)
                                {
                                    if (unityad_time > m_hlInterface.ctrl_unityad_pop_time)
                                    {
                                        unityad_time = 0;
                                        _targetAdInterstitial = _adUnityImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.Vungle)
                            {
                                if (m_hlInterface.ctrl_vungle_pop_switch == 1)
                                {
                                    if (vungle_time > m_hlInterface.ctrl_vungle_pop_time)
                                    {
                                        vungle_time = 0;
                                        _targetAdInterstitial = _adVungleImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.FaceBook)
                            {
                                if (m_hlInterface.ctrl_fb_pop_switch == 1)
                                {
                                    if (facebook_time > m_hlInterface.ctrl_fb_pop_time)
                                    {
                                        facebook_time = 0;
                                        _targetAdInterstitial = _facebookImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.Left)
                            {
                                // Left has no cooldown, so with its flag on it is picked whenever
                                // the ranking reaches it.
                                if (m_hlInterface.ctrl_left_pop_switch == 1)
                                {
                                    _targetAdInterstitial = _adHLImpl;
                                    return;
                                }
                            }
                        }
                        // No ranked network qualified, so a later show does nothing.
                        _targetAdInterstitial = _adDummyImp;
                    }
                    else
                    {
                        // Same ranked walk as the true branch, gated by the unsafe flags but with
                        // the same cooldown values.
                        SortAdList();

                        for (int i = 0; i < 5; i++)
                        {
                            if (adList[i] == ADType.Admob)
                            {
                                if (m_hlInterface.ctrl_unsafe_admob_pop_switch == 1)
                                {
                                    if (admob_time > m_hlInterface.ctrl_admob_pop_time)
                                    {
                                        admob_time = 0;
                                        _targetAdInterstitial = _admobImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.Unity)
                            {
                                if (m_hlInterface.ctrl_unsafe_unityad_pop_switch == 1)
                                {
                                    if (unityad_time > m_hlInterface.ctrl_unityad_pop_time)
                                    {
                                        unityad_time = 0;
                                        _targetAdInterstitial = _adUnityImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.Vungle)
                            {
                                if (m_hlInterface.ctrl_unsafe_vungle_pop_switch == 1)
                                {
                                    if (vungle_time > m_hlInterface.ctrl_vungle_pop_time)
                                    {
                                        vungle_time = 0;
                                        _targetAdInterstitial = _adVungleImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.FaceBook)
                            {
                                if (m_hlInterface.ctrl_unsafe_fb_pop_switch == 1)
                                {
                                    if (facebook_time > m_hlInterface.ctrl_fb_pop_time)
                                    {
                                        facebook_time = 0;
                                        _targetAdInterstitial = _facebookImp;
                                        return;
                                    }
                                }
                            }
                            else if (adList[i] == ADType.Left)
                            {
                                if (m_hlInterface.ctrl_unsafe_left_pop_switch == 1)
                                {
                                    _targetAdInterstitial = _adHLImpl;
                                    return;
                                }
                            }
                        }
                        _targetAdInterstitial = _adDummyImp;
                    }
                }
                else
                {
                    _targetAdInterstitial = _adDummyImp;
                }
            }
            else//国内渠道 切换为其它广告网络
            {
                if (m_hlInterface != null && m_hlInterface.ctrl_pop_switch == 1)
                {
                    ChineseSortAdList();
                    for (int i = 0; i < 5; i++)
                    {
                        if (chineseAdList[i] == ChineseADType.Admob)
                        {
                            if (m_hlInterface.ctrl_admob_pop_switch == 1)
                            {
                                if (admob_time > m_hlInterface.ctrl_admob_pop_time)
                                {
                                    admob_time = 0;
                                    _targetAdInterstitial = _admobImp;
                                    return;
                                }
                            }
                        }
                        else if (chineseAdList[i] == ChineseADType.Unity)
                        {

                            if (m_hlInterface.ctrl_unityad_pop_switch == 1)
                            {
                                if (unityad_time > m_hlInterface.ctrl_unityad_pop_time)
                                {
                                    unityad_time = 0;
                                    _targetAdInterstitial = _adUnityImp;
                                    return;
                                }
                            }
                        }
                        else if (chineseAdList[i] == ChineseADType.BuImp)
                        {
                            if (m_hlInterface.ctrl_bu_pop_switch == 1)
                            {
                                if (buImp_time > m_hlInterface.ctrl_bu_pop_time)
                                {
                                    buImp_time = 0;
                                    _targetAdInterstitial = _adBUImp;
                                    return;
                                }
                            }
                        }
                        else if (chineseAdList[i] == ChineseADType.BuSpash)
                        {
                            if (m_hlInterface.ctrl_bu_splash_switch == 1)
                            {
                                if (buSpash_time > m_hlInterface.ctrl_bu_splash_time)
                                {
                                    buSpash_time = 0;
                                    _targetAdInterstitial = _adBUSpash;
                                    return;
                                }
                            }
                        }
                        else if (chineseAdList[i] == ChineseADType.BuVideo)
                        {
                            if (m_hlInterface.ctrl_bu_videoad_switch == 1)
                            {
                                if (buVideo_time > m_hlInterface.ctrl_bu_videoad_time)
                                {
                                    buVideo_time = 0;
                                    _targetAdInterstitial = _adBUVideo;
                                    return;
                                }
                            }
                        }
                        // Runs for every entry that did not return, and a later entry can still
                        // replace it, so the dummy stands only when none of the five qualifies.
                        _targetAdInterstitial = _adDummyImp;
                    }

                }
                else
                {
                    _targetAdInterstitial = _adDummyImp;
                }
            }
        }
    }
    
    public bool showBanner
    {
        set
        {
            // Null until a banner is chosen; when no banner switch in the config is 1, none is
            // chosen and this does nothing.
            if (_targetAdBanner != null)
            {
                _targetAdBanner.showBanner = value;
            }
        }
    }
    /// <summary>
    /// Forwards to whichever target InterstitialSafe or the config handler chose last; callers
    /// normally set InterstitialSafe first, as ShowUnsafeInterstitial does.
    /// </summary>
    public bool showInterstitial
    {
        set
        {
            Debug.Log("A&&&&&&&&&&&&&&&&&&&&&&&&&&&"+_targetAdInterstitial);
            if (_targetAdInterstitial != null)
            {
                Debug.Log("A&&&&&&&&&&&&&&&&&&&&&&&&&&&" + _targetAdInterstitial);
                _targetAdInterstitial.showInterstitial = value;
                Debug.Log("B&&&&&&&&&&&&&&&&&&&&&&&&&&&" + _targetAdInterstitial);
            }
        }
    }

    public bool isInterstitialLoaded
    {
        get
        {
            // False when no target has been chosen yet.
            return _targetAdInterstitial != null ? _targetAdInterstitial.isInterstitialLoaded : false;
        }
    }

    /// <summary>
    /// 显示激励广告
    /// </summary>
    public bool showEncouragedInterstitial
    {
        // Picks the rewarded target again on each set: the Unity network if its strategy switch is
        // 1 and it has an ad loaded, otherwise the BU reward network under the same two
        // conditions. With neither, nothing shows.
        set
        {
            _targetAdEncouragedInterstitial = null;
            if (m_hlInterface.encouraged_ad_strategy_unityad_switch == 1 && _adUnityImp.isInterstitialLoaded)
            {
                _targetAdEncouragedInterstitial = _adUnityImp;
            }
            else if (m_hlInterface.encouraged_ad_strategy_buad_switch == 1 && _adBUReward.isInterstitialLoaded)
            {
                _targetAdEncouragedInterstitial = _adBUReward;
            }

            if (_targetAdEncouragedInterstitial != null)
            {
                _targetAdEncouragedInterstitial.showInterstitial = value;
            }
        }
    }

    /// <summary>
    /// 是否有激励广告
    /// </summary>
    public bool isEncouragedInterstitial
    {
        get
        {
            // Returns false until remote config arrives, and under review, before any
            // implementation is read.
            if (m_hlInterface == null || m_hlInterface.market_reviwed_status == 0)
            {
                return false;
            }

            // Same pick as showEncouragedInterstitial, so reading this property also overwrites
            // _targetAdEncouragedInterstitial.
            _targetAdEncouragedInterstitial = null;
            if (m_hlInterface.encouraged_ad_strategy_unityad_switch == 1 && _adUnityImp.isInterstitialLoaded)
            {
                _targetAdEncouragedInterstitial = _adUnityImp;
            }
            else if (m_hlInterface.encouraged_ad_strategy_buad_switch == 1 && _adBUReward.isInterstitialLoaded)
            {
                _targetAdEncouragedInterstitial = _adBUReward;
            }
            // A target is picked only when loaded, so this is true when one was picked and it
            // still reports loaded.
            return _targetAdEncouragedInterstitial != null ? _targetAdEncouragedInterstitial.isInterstitialLoaded : false;
        }
    }

    /// <summary>
    /// 开屏插页是否已加载
    /// </summary>
    public bool isSplashInterstitialLoaded
    {
        get
        {
            bool result = false;
            // Under review there is only the dummy: nothing is loaded.
            if (m_hlInterface.market_reviwed_status == 0)
            {
                return false;
            }
            // Reports only the Admob case and, overseas, the FaceBook case, checked in that order.
            if (m_hlInterface.loading_admob_pop_switch == 1 &&
                _admobImp.isInterstitialLoaded)
            {
                result = true;
            }
            else if (ServiceConfig.IsOverSea &&
                m_hlInterface.loading_fb_pop_switch == 1 &&
                _facebookImp.isInterstitialLoaded)
            {
                result = true;
            }

            return result;
        }
    }

    /// <summary>
    /// Shows at most one splash interstitial. It tries, in order, Admob, BuSpash, FaceBook when
    /// overseas and GDT when domestic, each only when its loading switch is 1 and it has an ad
    /// loaded; if none qualifies, nothing happens.
    /// </summary>
    public void ShowSplashInterstitial()
    {
        // Under review there is only the dummy: nothing shows.
        if (m_hlInterface.market_reviwed_status == 0)
        {
            return;
        }
        if (m_hlInterface.loading_admob_pop_switch == 1 &&
                _admobImp.isInterstitialLoaded)
        {
            _admobImp.showInterstitial = true;
        }
        else if (m_hlInterface.loading_bu_pop_switch == 1 &&
                _adBUSpash.isInterstitialLoaded)
        {
            _adBUSpash.showInterstitial = true;
        }
        else if (ServiceConfig.IsOverSea &&
                m_hlInterface.loading_fb_pop_switch == 1 &&
                _facebookImp.isInterstitialLoaded)
        {
            _facebookImp.showInterstitial = true;
        }
        else if (!ServiceConfig.IsOverSea &&
                m_hlInterface.loading_tencent_pop_switch == 1 &&
                _adGDTImp.isInterstitialLoaded)
        {
            _adGDTImp.showInterstitial = true;
        }
    }

    /// <summary>
    /// Tries the _adHLImpl button ad (the only one given positionTag), then the Unity and Vungle
    /// networks, each only when its button switch is 1 and it has an ad loaded. Otherwise it falls
    /// back to the ranked pick with the unsafe flags, which also resets the chosen network's
    /// cooldown.
    /// </summary>
    public void ShowButtonInterstitial(string positionTag)
    {
        if (m_hlInterface.market_reviwed_status == 0)
        {
            return;
        }
        if (m_hlInterface.button_left_pop_switch == 1 &&
                _adHLImpl.isInterstitialButtonLoaded)
        {
            _adHLImpl.ShowInterstitialButton(positionTag);
        }
        else if (m_hlInterface.button_unityad_pop_switch == 1 &&
                _adUnityImp.isInterstitialLoaded)
        {
            _adUnityImp.showInterstitial = true;
        }
        else if (m_hlInterface.button_vungle_pop_switch == 1 &&
                _adVungleImp.isInterstitialLoaded)
        {
            _adVungleImp.showInterstitial = true;
        }
        else
        {
            // Order matters: the setter chooses the target that the next line shows.
            InterstitialSafe = false;
            showInterstitial = true;
        }
    }

    //监听穿插广告是否关闭的事件
	public event System.Action onInterstitialClosed;
    //监听不完整穿插广告
    public event System.Action onInterstitialNotFinishClosed;

    // Use this for initialization
    void Start()
    {
        Debug.Log("AdManager start");
        // If InterfaceManager has no instance at this point, the handler is never attached and no
        // networks are created.
        if (InterfaceManager.Instance != null)
        {
            InterfaceManager.Instance.onInterfaceFinish += HandleonInterfaceFinish;
        }
    }

    // Update is called once per frame
    void Update()
    {
	    // Time.deltaTime is in seconds, so every timer counts seconds and the config cooldowns are
	    // compared as seconds.
	    admob_time += Time.deltaTime;
	    unityad_time += Time.deltaTime;
	    mango_time += Time.deltaTime;
	    vungle_time += Time.deltaTime;
	    facebook_time += Time.deltaTime;
	    gdt_time += Time.deltaTime;
	    buImp_time += Time.deltaTime;
	    buSpash_time += Time.deltaTime;
	    buVideo_time += Time.deltaTime;
	    overFullScreenTime += Time.deltaTime;
    }

    void OnApplicationFocus(bool focus)
    {
    }

    /// <summary>
    /// Detaches the config handler; Start does not run again on re-enable, so a re-enabled manager
    /// no longer receives config.
    /// </summary>
    void OnDisable() {
        if (InterfaceManager.Instance != null)
        {
            InterfaceManager.Instance.onInterfaceFinish -= HandleonInterfaceFinish;
        }
    }

    /// <summary>
    /// The BU close handlers sit on a static event, so they are removed here or the static event
    /// would keep calling into this destroyed instance.
    /// </summary>
    void OnDestroy()
    {
        AdBUManager.onInterstitialClosed -= HandleonInterstitialClosed;
        AdBUManager.onInterstitialNotFinishClosed -= HandleonInterstitialNotFinishClosed;
    }

    /// <summary>
    /// Runs when the remote config arrives: stores it, builds each network with its ids from the
    /// config and wires close events, then picks the default banner and interstitial targets.
    /// </summary>
    void HandleonInterfaceFinish(EvlanixInterface hlInterface)
    {
        this.m_hlInterface = hlInterface;
        // While the review status is 0, every slot gets one shared dummy and no real networks are
        // created. The other fields stay null, so the splash, button and rewarded paths check
        // the review status first and show nothing.
        if (hlInterface.market_reviwed_status == 0)
        {
            _targetAdInterstitial = _targetAdEncouragedInterstitial = _targetAdBanner = new AdDummyImplemention();
            return;
        }
        Debug.Log("AdManager init ad");
        if (!ServiceConfig.IsOverSea)//判定是国内渠道则使用腾讯广告
        {
            // Exists only in the domestic channel, where it is the last splash option.
            _adGDTImp = new AdGDTImplemention();//腾讯
            _adGDTImp.Init(hlInterface.tencent_app_key, hlInterface.ctrl_tencent_banner_id, hlInterface.ctrl_tencent_pop_id);
            _adGDTImp.onInterstitialClosed += HandleonInterstitialClosed;
        }

        _admobImp = new AdMobImplemention();//谷歌海外
        _admobImp.Init(hlInterface.ctrl_admob_banner_id, hlInterface.ctrl_admob_pop_id);
        _admobImp.onInterstitialShowUnloaded += HandleonInterstitialShowUnloaded;
        _admobImp.onInterstitialClosed += HandleonInterstitialClosed;
        Debug.Log("A************************************************AdMobImplemention");
        _adBUImp = new AdBUImplemention();//头条
        _adBUImp.Init(hlInterface.ctrl_bu_appid, hlInterface.ctrl_bu_banner_id, hlInterface.ctrl_bu_pop_id);
        _adBUSpash = new AdBUSpashImplemention();
        _adBUSpash.Init(hlInterface.ctrl_bu_splash_id);
        _adBUVideo = new AdBUVideoImplemention();
        _adBUVideo.Init(hlInterface.ctrl_bu_videoad_id);
        _adBUReward = new AdBURewardImplemention();
        _adBUReward.Init(hlInterface.ctrl_bu_rewardad_id);
        // BU close events come through the static AdBUManager; a repeated config callback takes
        // its handlers off first, so each is added once, and OnDestroy takes them off.
        AdBUManager.onInterstitialClosed -= HandleonInterstitialClosed;
        AdBUManager.onInterstitialNotFinishClosed -= HandleonInterstitialNotFinishClosed;
        AdBUManager.onInterstitialClosed += HandleonInterstitialClosed;
        AdBUManager.onInterstitialNotFinishClosed += HandleonInterstitialNotFinishClosed;
        Debug.Log("A************************************************BUImplemention");
        if (_admobImp == null)
        {
            Debug.Log("A************************************************AdMobImplemention+Null");
        }

        // Created only overseas, so every use of _facebookImp in this class is guarded by
        // ServiceConfig.IsOverSea.
        if (ServiceConfig.IsOverSea)//判定为海源渠道使用海外广告接口
        {
            _facebookImp = new FaceBookImplemention();//FaceBook
            _facebookImp.Init(hlInterface.ctrl_fb_banner_id, hlInterface.ctrl_fb_pop_id);
            _facebookImp.onInterstitialShowUnloaded += HandleonInterstitialShowUnloaded;
            _facebookImp.onInterstitialClosed += HandleonInterstitialClosed;
        }
        Debug.Log("A************************************************FaceBookImplemention");
        _adUnityImp = new AdUnityImplemention();//unity
        _adUnityImp.Init(hlInterface.unityad_code);
        _adUnityImp.onInterstitialClosed += HandleonInterstitialClosed;
        _adUnityImp.onInterstitialNotFinishClosed += HandleonInterstitialNotFinishClosed;
        Debug.Log("A************************************************AdUnityImplemention");
        _adVungleImp = new AdVungleImplemention();//威格
        _adVungleImp.Init(hlInterface.vungle_code);
        _adVungleImp.onInterstitialClosed += HandleonInterstitialClosed;
        Debug.Log("A************************************************AdVungleImplemention");
        _adHLImpl = new AdEvlanixImplemention();
        _adHLImpl.Init(hlInterface.ctrl_left_banner_id, hlInterface.ctrl_left_pop_id, hlInterface.ctrl_fixed_pop_id);
        _adHLImpl.onInterstitialClosed += HandleonInterstitialClosed;
        Debug.Log("A************************************************AdEvlanixImplemention");
        // The dummy replaces a real network wherever selection finds none.
        _adDummyImp = new AdDummyImplemention();
        Debug.Log("A************************************************AdDummyImplemention");

        #region Init by Remepte Config

        // Banner priority is Admob, BU, FaceBook when overseas, then the dummy; with no switch on,
        // _targetAdBanner keeps its earlier value, which is null on the first call.
        if (hlInterface.ctrl_admob_banner_switch == 1)
        {
            _targetAdBanner = _admobImp;
        }
        else if (hlInterface.ctrl_bu_banner_switch == 1)
        {
            _targetAdBanner = _adBUImp;
        }
        else if (hlInterface.ctrl_fb_banner_switch == 1 && ServiceConfig.IsOverSea)
        {
            _targetAdBanner = _facebookImp;
        }
        else if (hlInterface.ctrl_banner_switch == 1)
        {
            _targetAdBanner = _adDummyImp;
        }

        //默认穿插
        if (hlInterface.ctrl_pop_switch == 1)
        {
            // Default interstitial until the first InterstitialSafe set: the first network whose
            // pop switch is 1 in this fixed order, with no ranking or cooldowns applied.
            if (hlInterface.ctrl_admob_pop_switch == 1)
            {
                _targetAdInterstitial = _admobImp;
            }
            else if (hlInterface.ctrl_unityad_pop_switch == 1)
            {
                _targetAdInterstitial = _adUnityImp;
            }
            else if (hlInterface.ctrl_bu_pop_switch == 1)
            {
                _targetAdInterstitial = _adBUImp;
            }
            else if (hlInterface.ctrl_bu_splash_switch == 1)
            {
                _targetAdInterstitial = _adBUSpash;
            }
            else if (hlInterface.ctrl_bu_videoad_switch == 1)
            {
                _targetAdInterstitial = _adBUVideo;
            }
            else if (hlInterface.ctrl_fb_pop_switch == 1 && ServiceConfig.IsOverSea)
            {
                _targetAdInterstitial = _facebookImp;
            }
            else
            {
                _targetAdInterstitial = _adDummyImp;
            }
        }
        else
        {
            // With interstitials off, the rewarded target also starts as the dummy, though the
            // rewarded members pick it again from the strategy switches on each use.
            _targetAdEncouragedInterstitial = _targetAdInterstitial = _adDummyImp;
        }
        #endregion
        Debug.Log("_targetAdBanner = " + _targetAdBanner);
        Debug.Log("_targetAdInterstitial = " + _targetAdInterstitial);

        //构建原生广告位
        if (m_hlInterface.ctrl_bu_nativead_switch == 1)
        {
            // The native ad slot is built through AdBUManager only when its switch is 1.
            AdBUManager.buildNativeAD(m_hlInterface.ctrl_bu_nativead_id);
        }

    }
    /// <summary>
    /// Relays a close from any wired network to this manager's subscribers; with no subscribers,
    /// the close is dropped.
    /// </summary>
    void HandleonInterstitialClosed()
    {
        if (onInterstitialClosed != null)
        {
            onInterstitialClosed();
            Debug.Log("&&&&&&&&&RewardFinish");
        }
    }
    /// <summary>
    /// Wired to the Unity network and AdBUManager for ads closed before finishing.
    /// </summary>
    void HandleonInterstitialNotFinishClosed()
    {
        if (onInterstitialNotFinishClosed != null)
        {
            onInterstitialNotFinishClosed();
            Debug.Log("&&&&&&&&&RewardUnFinish");
        }
    }
    void HandleonInterstitialShowUnloaded()
    {

    }

    /// <summary>
    /// Instance uses UnityEngine.Object's bool conversion, so a missing or destroyed manager does
    /// nothing; otherwise it picks with the unsafe flags, then shows.
    /// </summary>
    public static void ShowUnsafeInterstitial()
    {
        if (Instance)
        {
            Instance.InterstitialSafe = false;
            Instance.showInterstitial = true;
        }
    }

    /// <summary>
    /// Shows an unsafe interstitial at most once per period from HLAnalyst.GetFloatValue under
    /// OverFullScreenTimes, with 60 passed as default. Example: at 61 seconds it shows and resets
    /// to 0, and the reset happens even when nothing was loaded.
    /// </summary>
    public void ShowOverFullScreen()
    {
        float maxTime = HLAnalyst.GetFloatValue("OverFullScreenTimes", 60f);
        if (overFullScreenTime > maxTime)
        {
            AdManager.ShowUnsafeInterstitial();
            overFullScreenTime = 0f;
        }
    }
}
