/*
 * These tests check the ad layer by loading the game until AdManager holds its backend switches,
 * then driving it through Host frames and switch edits. Each test reads what the scripts and the
 * native SDK print, and asserts on that text. Printed gathers both streams. Ads optionally edits
 * the switches on their way in, through onInterfaceFinish. Statics such as
 * ServiceConfig.IsOverSea, Application.platform and AdBUManager.canShowNativeAD are set before
 * Ads, so the set-up sees them. Tests with two phases call Host.Reset before loading again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests : World
{
    /// <summary>
    /// These are loaded from libc, so Printed needs a platform that has it. stdout keeps a
    /// duplicate of descriptor 1, taken once when the class is first used, so Printed can put the
    /// real output back after pointing descriptor 1 at a file.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int to);
    static readonly int stdout = dup(1);

    /// <summary>What act prints: the scripts' Console lines, then the native SDK's printf.</summary>
    static string Printed(Action act)
    {
        string path = Path.GetTempFileName();
        var lines = new StringWriter();
        TextWriter console = Console.Out;
        using (var file = new FileStream(path, FileMode.Create))
        {
            Console.SetOut(lines);
            // Managed Console writes go to lines and native printf output goes to the temp file.
            // The finally block restores both even when act throws, so a failing test does not
            // swallow later output.
            dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
            try { act(); }
            finally { dup2(stdout, 1); Console.SetOut(console); }
        }
        // The script lines always come before the native ones, so the order between the two
        // sources is lost. The tests therefore only use Contains or DoesNotContain.
        string text = lines + File.ReadAllText(path);
        File.Delete(path);
        return text;
    }

    /// <summary>The loading scene until AdManager has the switches, which change may edit on their way to it.</summary>
    static AdManager Ads(Action<EvlanixInterface> change = null)
    {
        LoadingScene.Build();
        // The handler is added after the scene is built but before any frame runs, so change can
        // edit the switches before AdManager receives them.
        if (change != null) InterfaceManager.Instance.onInterfaceFinish += change;
        // The test fails here if the switches never arrive within RunUntil's limit.
        Assert.True(Host.RunUntil(() => AdManager.Instance.m_hlInterface != null));
        return AdManager.Instance;
    }

    [Fact]
    public void SwitchesArriveAndSetUpTheNetworks()
    {
        // This starts out false, so the later Assert.True shows that the set-up turned it on.
        AdBUManager.canShowNativeAD = false;
        string log = Printed(() => Ads());
        Assert.False(InterfaceManager.IsFakeGame);
        Assert.Same(InterfaceManager.Instance.hlInterface, AdManager.Instance.m_hlInterface);
        // The test expects the BU init line with its app id and a GDT interstitial load. IsOverSea
        // is not set here, and no Audience Network line may appear.
        Assert.Contains("BU init: bu-app-001", log);
        Assert.Contains("GDT interstitial loaded: tencent-pop-001", log);
        Assert.DoesNotContain("Audience Network", log);
        Assert.True(AdBUManager.canShowNativeAD);
        Assert.True(AdManager.Instance.isInterstitialLoaded);

        // Off iOS the BU bridge's native entry points don't exist: it calls none of them.
        Host.Reset();
        // In the second phase the platform is Android. The BU bridge is expected to stay silent
        // and leave canShowNativeAD false.
        Application.platform = RuntimePlatform.Android;
        AdBUManager.canShowNativeAD = false;
        log = Printed(() => Ads());
        Assert.DoesNotContain("BU init", log);
        Assert.False(AdBUManager.canShowNativeAD);
    }

    [Fact]
    public void ReviewStatusZeroPutsTheDummyEverywhere()
    {
        string log = Printed(() => Ads(i =>
        {
            // All loading switches are on, yet with a status of 0 the test expects no BU init and
            // no splash loaded.
            i.market_reviwed_status = 0;
            i.loading_admob_pop_switch = i.loading_bu_pop_switch = i.loading_fb_pop_switch = i.loading_tencent_pop_switch = 1;
        }));
        var ads = AdManager.Instance;
        Assert.DoesNotContain("BU init", log);
        Assert.False(ads.isSplashInterstitialLoaded);
        var video = LoadingScene.Add<FreeVideoButton>(null, "FreeVideoButton");
        // Banner, interstitial, button interstitial and rewarded video are all asked for in one
        // capture. Only the wait message is expected.
        log = Printed(() => { ads.showBanner = true; ads.showInterstitial = true; ads.ShowButtonInterstitial("menu"); video.VideoButton(); });
        Assert.Equal("视频正在加载中，请稍后再试", PublicCanvas.Instance.popUpPanel.showText.text);
        // The log is appended to, so the "shown" check also covers the frames that load GameMenu.
        log += Printed(() => Host.RunUntil(() => Host.LoadedScenes.Contains("GameMenu")));
        Assert.DoesNotContain("shown", log);
        Assert.Contains("GameMenu", Host.LoadedScenes);
        Assert.False(ads.isInterstitialLoaded);
    }

    [Fact]
    public void BannerShowsThroughTheChosenNetwork()
    {
        var ads = Ads();
        // With the switches as they arrive, the banner goes to BU.
        Assert.Contains("BU banner shown", Printed(() => ads.showBanner = true));
        Assert.Contains("BU banner hidden", Printed(() => ads.showBanner = false));
    }

    [Fact]
    public void BannerNetworkFollowsTheSwitches()
    {
        // Turning the AdMob banner switch on moves the banner there. In the second phase, turning
        // only the BU banner switch off leaves no network showing a banner.
        var ads = Ads(i => i.ctrl_admob_banner_switch = 1);
        Assert.Contains("AdMob banner shown", Printed(() => ads.showBanner = true));
        Host.Reset();
        ads = Ads(i => i.ctrl_bu_banner_switch = 0);
        Assert.DoesNotContain("banner shown", Printed(() => ads.showBanner = true));
    }

    [Fact]
    public void InterstitialShowsClosesAndCoolsDown()
    {
        var ads = Ads();
        int closed = 0;
        ads.onInterstitialClosed += () => closed++;
        ads.InterstitialSafe = true;
        Assert.True(ads.isInterstitialLoaded);
        Assert.Contains("AdMob interstitial shown", Printed(() => ads.showInterstitial = true));
        // The close callback fires during frames, not inside the show. Running 31 more seconds
        // must end AdMob's cooldown, because the unsafe show picks it again.
        Assert.True(Host.RunUntil(() => closed == 1));
        Host.Frame(31);
        Assert.Contains("AdMob interstitial shown", Printed(AdManager.ShowUnsafeInterstitial));
    }

    [Fact]
    public void DomesticInterstitialTakesTheNextNetworkPastItsCooldown()
    {
        var ads = Ads();
        // With no frames between calls, each network is cooling down after its show, so the next
        // call takes the following one. The order runs AdMob, Unity, BU interstitial, BU splash,
        // then BU fullscreen video, and the dummy comes once all are spent.
        Assert.Contains("AdMob interstitial shown", Printed(AdManager.ShowUnsafeInterstitial));
        // showInterstitial prints the network it goes to; Unity and the dummy show nothing.
        Assert.Contains("AdUnityImplemention", Printed(AdManager.ShowUnsafeInterstitial));
        Assert.Contains("BU interstitial shown", Printed(AdManager.ShowUnsafeInterstitial));
        Assert.Contains("BU splash shown", Printed(AdManager.ShowUnsafeInterstitial));
        Assert.Contains("BU fullscreen video shown", Printed(AdManager.ShowUnsafeInterstitial));
        Assert.Contains("AdDummyImplemention", Printed(AdManager.ShowUnsafeInterstitial));
        // The cooldowns are long past after 61 seconds, so the dummy here comes from
        // ctrl_pop_switch alone.
        ads.m_hlInterface.ctrl_pop_switch = 0;
        Host.Frame(61);
        Assert.Contains("AdDummyImplemention", Printed(AdManager.ShowUnsafeInterstitial));
    }

    [Fact]
    public void ChineseSortAdListOrdersByLevelThenField()
    {
        var ads = Ads();
        // Lower levels come first. With both BU levels at 0, BU leads, and the tie goes
        // interstitial before fullscreen video. AdMob at 9 drops behind Unity.
        ads.m_hlInterface.admob_pop_level = 9;
        ads.m_hlInterface.bu_pop_level = ads.m_hlInterface.bu_videoad_level = 0;
        Assert.Contains("BU interstitial shown", Printed(AdManager.ShowUnsafeInterstitial));
        Assert.Contains("BU fullscreen video shown", Printed(AdManager.ShowUnsafeInterstitial));
        Assert.Contains("AdUnityImplemention", Printed(AdManager.ShowUnsafeInterstitial));
    }

    [Fact]
    public void OverseasInterstitialFollowsSafeAndUnsafeSwitches()
    {
        ServiceConfig.IsOverSea = true;
        // The set-up is overseas, so Audience Network is expected and GDT is not. Turning the
        // AdMob pop switch off still leaves the unsafe call below showing AdMob.
        string log = Printed(() => Ads(i => i.ctrl_admob_pop_switch = 0));
        var ads = AdManager.Instance;
        Func<string> safe = () => Printed(() => { ads.InterstitialSafe = true; ads.showInterstitial = true; });
        Assert.Contains("Audience Network", log);
        Assert.DoesNotContain("GDT", log);
        // The expected sequence is: the safe show goes to Unity, the unsafe one to AdMob, then the
        // safe ones go to Vungle and then Evlanix. Evlanix is expected again after one frame.
        Assert.Contains("AdUnityImplemention", safe());
        Assert.Contains("AdMob interstitial shown", Printed(AdManager.ShowUnsafeInterstitial));
        Assert.Contains("Vungle plays", safe());
        Assert.Contains("Evlanix shows the interstitial", safe());
        Host.Frame();
        Assert.Contains("Evlanix shows the interstitial", safe());
        // Turning the left switch off leaves only the dummy for safe shows. After ctrl_pop_switch
        // goes off and 61 seconds pass, unsafe shows get the dummy too.
        ads.m_hlInterface.ctrl_left_pop_switch = 0;
        Assert.Contains("AdDummyImplemention", safe());
        ads.m_hlInterface.ctrl_pop_switch = 0;
        Host.Frame(61);
        Assert.Contains("AdDummyImplemention", Printed(AdManager.ShowUnsafeInterstitial));
    }

    [Fact]
    public void SortAdListOrdersByLevelThenField()
    {
        ServiceConfig.IsOverSea = true;
        // AdMob at 5 and Vungle and left at 0 put Vungle first and Evlanix second.
        var ads = Ads(i => { i.admob_pop_level = 5; i.vungle_pop_level = i.left_pop_level = 0; });
        Func<string> safe = () => Printed(() => { ads.InterstitialSafe = true; ads.showInterstitial = true; });
        Assert.Contains("Vungle plays", safe());
        Assert.Contains("Evlanix shows the interstitial", safe());
    }

    [Fact]
    public void RewardedVideoRewardsOnEveryCloseAndAsksToWaitWithoutAnAd()
    {
        Ads();
        var button = LoadingScene.Add<FreeVideoButton>(null, "FreeVideoButton");
        // Events recorded before this point are skipped, so only this test's analytics count.
        int events = HLAnalyst.Events.Count;
        for (int n = 1; n <= 2; n++)
        {
            // Each press must raise WatchVideoFreeKey to n and set the reward popup text, so two
            // presses prove that every close rewards.
            button.VideoButton();
            Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("WatchVideoFreeKey", 0) == n));
            Assert.Equal("恭喜获得1个钥匙", PublicCanvas.Instance.popUpPanel.showText.text);
        }
        Assert.Equal(new[] { "FreeKey:1", "FreeKey:2" }, HLAnalyst.Events.Skip(events).Where(e => e.Key == "WatchVideo").Select(e => e.Value));

        Host.Reset();
        // An empty BU rewarded id leaves no video, and the press only shows the wait message.
        Ads(i => i.ctrl_bu_rewardad_id = "");
        LoadingScene.Add<FreeVideoButton>(null, "FreeVideoButton").VideoButton();
        Assert.Equal("视频正在加载中，请稍后再试", PublicCanvas.Instance.popUpPanel.showText.text);
    }

    [Fact]
    public void RewardedVideoNeedsTheBuSwitch()
    {
        // With the BU rewarded-ad strategy switch off, no video plays and the wait message
        // appears.
        Ads(i => i.encouraged_ad_strategy_buad_switch = 0);
        var button = LoadingScene.Add<FreeVideoButton>(null, "FreeVideoButton");
        Assert.DoesNotContain("rewarded video played", Printed(button.VideoButton));
        Assert.Equal("视频正在加载中，请稍后再试", PublicCanvas.Instance.popUpPanel.showText.text);
    }

    [Fact]
    public void SplashShowsTheBuSplash()
    {
        var ads = Ads();
        // The BU splash does not count as a loaded splash interstitial, yet ShowSplashInterstitial
        // still shows it.
        Assert.False(ads.isSplashInterstitialLoaded);
        Assert.Contains("BU splash shown: bu-splash-001", Printed(ads.ShowSplashInterstitial));
    }

    [Fact]
    public void SplashTriesAdmobThenBuThenFacebookOrGdt()
    {
        // Domestic: the facebook switch is on, but there is no facebook network to ask.
        var ads = Ads(i => i.loading_admob_pop_switch = i.loading_fb_pop_switch = 1);
        Assert.True(ads.isSplashInterstitialLoaded);
        // The first call goes to AdMob. The second goes to BU even though AdMob's switch is still
        // on.
        Assert.Contains("AdMob interstitial shown", Printed(ads.ShowSplashInterstitial));
        Assert.Contains("BU splash shown", Printed(ads.ShowSplashInterstitial));
        ads.m_hlInterface.loading_bu_pop_switch = 0;
        // With BU off the splash falls to GDT. One frame later GDT has closed and loads its next
        // ad.
        Assert.Contains("GDT interstitial shown", Printed(ads.ShowSplashInterstitial));
        Assert.Contains("GDT interstitial loaded", Printed(() => Host.Frame())); // closed: the next is asked for
        // With AdMob, BU and GDT all off, nothing shows and no splash counts as loaded.
        ads.m_hlInterface.loading_tencent_pop_switch = ads.m_hlInterface.loading_admob_pop_switch = 0;
        Assert.DoesNotContain("shown", Printed(ads.ShowSplashInterstitial));
        Assert.False(ads.isSplashInterstitialLoaded);
        Host.Reset();
        ServiceConfig.IsOverSea = true;
        // Overseas, with BU off and the facebook switch on, the splash goes to Audience Network.
        ads = Ads(i => { i.loading_bu_pop_switch = 0; i.loading_fb_pop_switch = 1; });
        Assert.True(ads.isSplashInterstitialLoaded);
        Assert.Contains("Audience Network interstitial shown", Printed(ads.ShowSplashInterstitial));
    }

    [Fact]
    public void ButtonInterstitialShowsTheEvlanixOne()
    {
        var ads = Ads();
        Assert.Contains("Evlanix shows the button interstitial at menu", Printed(() => ads.ShowButtonInterstitial("menu")));
    }

    [Fact]
    public void ButtonInterstitialFallsBackToVungleThenTheUnsafePick()
    {
        // With the left button switch and the AdMob pop switch off, Vungle takes the button
        // interstitial on both presses, with a frame after each.
        var ads = Ads(i => { i.button_left_pop_switch = 0; i.ctrl_admob_pop_switch = 0; });
        for (int n = 0; n < 2; n++)
            Assert.Contains("Vungle plays", Printed(() => { ads.ShowButtonInterstitial("menu"); Host.Frame(); }));
        // The set-up chose Unity; with Vungle off, the fallback chooses again.
        ads.m_hlInterface.button_vungle_pop_switch = 0;
        ads.m_hlInterface.ctrl_admob_pop_switch = 1;
        Assert.Contains("AdMob interstitial shown", Printed(() => ads.ShowButtonInterstitial("menu")));
    }

    [Fact]
    public void OverFullScreenWaitsForTheOnlineIntervalAndRestartsIt()
    {
        var ads = Ads();
        // Right after loading, with the current online value, nothing shows. The value is swapped
        // for 40 and put back in finally, because OnlineParams outlives this test.
        Assert.DoesNotContain("interstitial shown", Printed(ads.ShowOverFullScreen));
        string old = HLAnalyst.OnlineParams["OverFullScreenTimes"];
        HLAnalyst.OnlineParams["OverFullScreenTimes"] = "40";
        try
        {
            // At 41 seconds the show goes through. Thirty-one seconds later it does not, and ten
            // seconds after that (41 since the show) it does. This means the interval restarts at
            // each show.
            Host.Frame(41);
            Assert.Contains("AdMob interstitial shown", Printed(ads.ShowOverFullScreen));
            Host.Frame(31);
            Assert.DoesNotContain("interstitial shown", Printed(ads.ShowOverFullScreen));
            Host.Frame(10);
            Assert.Contains("AdMob interstitial shown", Printed(ads.ShowOverFullScreen));
        }
        finally { HLAnalyst.OnlineParams["OverFullScreenTimes"] = old; }
    }

    [Fact]
    public void NativeAdShowsOverItsRectAndHides()
    {
        Ads();
        var canvas = LoadingScene.Add<RectTransform>(null, "Canvas");
        canvas.gameObject.AddComponent<CanvasScaler>();
        canvas.sizeDelta = new Vector2(1080, 1920);
        var rect = LoadingScene.Add<RectTransform>(canvas, "Native");
        rect.anchoredPosition = new Vector2(108, -192);
        rect.sizeDelta = new Vector2(540, 480);
        rect.gameObject.AddComponent<BUNativeADView>();
        string log = Printed(() => { BUNativeADView.Show(); BUNativeADView.Hide(); });
        // The numbers fit a rect placed from the canvas centre and measured from the lower-left
        // corner. For x, (540 + 108) / 1080 gives 0.6, and for y, (960 − 192) / 1920 gives 0.4.
        // For the size, 540 / 1080 gives 0.5 and 480 / 1920 gives 0.25.
        Assert.Contains("BU native ad shown: center (0.6, 0.4) size (0.5, 0.25)", log);
        Assert.Contains("BU native ad hidden", log);
    }

    [Fact]
    public void DummyBannerCyclesItsSpritesAndOpensItsUrl()
    {
        var image = LoadingScene.Add<Image>(null, "DummyBanner");
        var banner = image.gameObject.AddComponent<DummyBanner>();
        banner.sprites = new[] { new Sprite(), new Sprite() };
        // With an interval of 1, steps of 0.6 seconds give sprite 0 at 0.6 seconds and sprite 1 at
        // 1.2 and 1.8 seconds. At 2.4 seconds it wraps back to sprite 0.
        banner.interval = 1;
        Host.Frame(0.6f);
        Assert.Same(banner.sprites[0], image.sprite);
        Host.Frame(0.6f);
        Assert.Same(banner.sprites[1], image.sprite);
        Host.Frame(0.6f);
        Assert.Same(banner.sprites[1], image.sprite);
        Host.Frame(0.6f);
        Assert.Same(banner.sprites[0], image.sprite);
        // One click must open exactly one URL.
        banner.OnClick();
        Assert.Equal("http://203.0.113.10/q3/index.html", Host.OpenedUrls.Single());
    }

    [Fact]
    public void FakeBannerShowsOnlyInReviewAndCyclesEveryTwentySeconds()
    {
        InterfaceManager.IsFakeGame = true;
        var image = LoadingScene.Add<Image>(null, "FakeBanner");
        var banner = image.gameObject.AddComponent<FakeBanner>();
        banner.spriteList = new[] { new Sprite(), new Sprite() };
        // In a fake game the banner is enabled and shows sprite 1 after its first frame. It holds
        // that sprite for 19 seconds and switches at 20.
        Host.Frame();
        Assert.True(image.enabled);
        Assert.Same(banner.spriteList[1], image.sprite);
        Host.Frame(19);
        Assert.Same(banner.spriteList[1], image.sprite);
        Host.Frame(1);
        Assert.Same(banner.spriteList[0], image.sprite);
        banner.TouchBanner();
        Assert.Equal("https://itunes.apple.com/us/app/clash-of-clans/id529479190?mt=8", Host.OpenedUrls.Single());
        // The flag is cleared before the second banner is added, and one frame must leave that
        // banner disabled.
        InterfaceManager.IsFakeGame = false;
        var hidden = LoadingScene.Add<Image>(null, "FakeBanner");
        hidden.gameObject.AddComponent<FakeBanner>();
        Host.Frame();
        Assert.False(hidden.enabled);
    }
}
