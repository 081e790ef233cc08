/*
 * Exercises the shared UI components on the simulated host. The house ad downloads pictures, is
 * timed by NextADTime and reports its clicks. The privacy, rating and update prompts are gated by
 * PlayerPrefs flags, the interface switches and review mode. Localization, the timed popups on
 * PublicCanvas, the tweens, frame animations, sound, platform hiding, BetterList and the mesh
 * re-upload on resume are also covered. Time passes only through Host.Frame and Host.Run, so every
 * timing assertion refers to simulated seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : World
{
    /// <summary>
    /// The canvas starts inactive. Init asks for the ad pictures, and waiting for the requests plus
    /// one frame lets the downloads land before ShowAD is called.
    /// </summary>
    static HLScreenAD HouseAd()
    {
        var ad = new GameObject("HLScreenAD").AddComponent<HLScreenAD>();
        ad.canvas = LoadingScene.Add<HLScreenADCanvas>(null, "HLScreenADCanvas", false);
        ad.canvas.adImage = LoadingScene.Add<RawImage>(ad.canvas.transform, "Image");
        ad.Init();
        Host.WaitForRequests();
        Host.Frame();
        return ad;
    }

    /// <summary>
    /// Whole seconds from DateTime ticks, the same unit the tests compare NextADTime against.
    /// </summary>
    static long Now() => DateTime.Now.Ticks / TimeSpan.TicksPerSecond;

    /// <summary>
    /// Euler z reads between 0 and 360, so values above 180 are shifted down: 345 becomes -15, so a
    /// swing to -15 compares as -15.
    /// </summary>
    static float Z(Component c) { float z = c.transform.localEulerAngles.z; return z > 180 ? z - 360 : z; }

    [Fact]
    public void HouseAdShowsADownloadedPictureWhoseTouchOpensItsLink()
    {
        var ad = HouseAd();
        long now = Now();
        HLScreenAD.ShowAD();
        var unit = ad.canvas.currentADUnit;
        Assert.True(ad.canvas.gameObject.activeSelf);
        Assert.NotNull(ad.canvas.adImage.texture);
        Assert.Same(unit.texture, ad.canvas.adImage.texture);
        // The default wait puts the next ad 90 seconds ahead. The one-second range absorbs a
        // second ticking over between the calls.
        Assert.InRange(HLScreenAD.NextADTime, now + 90, now + 91);
        ad.canvas.TouchAD();
        // The link opened is the online parameter HLADLineUrl followed by the unit's ID, and the
        // touch logs a TouchHLAD event before closing.
        Assert.Equal(HLAnalyst.OnlineParams["HLADLineUrl" + unit.ID], Host.OpenedUrls.Single());
        Assert.Equal(new KeyValuePair<string, string>("TouchHLAD", "ID" + unit.ID), HLAnalyst.Events.Last());
        Assert.False(ad.canvas.gameObject.activeSelf);
    }

    [Fact]
    public void HouseAdStaysHiddenWithWaitZeroBeforeItsTimeOrWithoutPictures()
    {
        var original = HLAnalyst.OnlineParams;
        try
        {
            // A wait of zero turns the ad off entirely.
            HLAnalyst.OnlineParams = new Dictionary<string, string>(original) { ["HLADWaitTime"] = "0" };
            var ad = HouseAd();
            HLScreenAD.ShowAD();
            Assert.False(ad.canvas.gameObject.activeSelf);
            HLAnalyst.OnlineParams["HLADWaitTime"] = "0.5"; // half a minute is no zero
            HLScreenAD.ShowAD();
            Assert.True(ad.canvas.gameObject.activeSelf);
            // Minutes become seconds: 0.5 gives 30.
            Assert.InRange(HLScreenAD.NextADTime, Now() + 29, Now() + 30);
            ad.canvas.Close();
            HLAnalyst.OnlineParams = original;
            // A NextADTime in the future keeps the ad hidden.
            HLScreenAD.NextADTime = Now() + 60;
            HLScreenAD.ShowAD();
            Assert.False(ad.canvas.gameObject.activeSelf);
            HLScreenAD.NextADTime = 0;
            // With a single picture key, the unit's ID 7 comes from the key's suffix. This picture
            // never loads, so ShowAD keeps the canvas hidden.
            HLAnalyst.OnlineParams = new Dictionary<string, string> { ["HLADWaitTime"] = "1", ["HLADImageUrl7"] = "http://hlad.example.com/ads/none.png" };
            ad = HouseAd();
            Assert.Equal(7, ad.adList.Single().ID);
            HLScreenAD.ShowAD();
            Assert.False(ad.canvas.gameObject.activeSelf);
        }
        finally { HLAnalyst.OnlineParams = original; }
    }

    [Fact]
    public void PrivacyIsAskedUntilAgreedItsLinksOpenAndCancelQuits()
    {
        LoadingScene.Build();
        var popup = HLSDKCanvas.Instance.privacyPopUp;
        PrivacyPopUp.Show();
        Assert.True(popup.gameObject.activeSelf);
        // OK stores HavePrivacty as 1, and after that Show no longer opens the popup.
        popup.OKButton();
        Assert.Equal(1, PlayerPrefs.GetInt("HavePrivacty"));
        PrivacyPopUp.Show();
        Assert.False(popup.gameObject.activeSelf);
        var user = new GameObject().AddComponent<PrivacyButton>();
        user.privacyType = PrivacyButton.PrivacyType.User;
        // A PrivacyButton left at its default type opens privacyURL, and the User type opens
        // userURL.
        new GameObject().AddComponent<PrivacyButton>().TouchButton();
        user.TouchButton();
        Assert.Equal(new[] { PrivacyPopUp.privacyURL, PrivacyPopUp.userURL }, Host.OpenedUrls);
        // Cancel quits, but only on the following frame.
        popup.CancleButton();
        Host.Frame();
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void RateUpdatePromptsAndRateButtonOpenTheStoreLink()
    {
        LoadingSceneWithSwitches();
        var panel = PublicCanvas.Instance.popUpTwoButtonPanel;
        string link = InterfaceManager.Instance.hlInterface.comment_download_link;
        // Rating OK stores HaveRate. The update prompt depends on a request, hence the RunUntil.
        PopupManager.Instance.ShowRate();
        Assert.Equal("喜欢这个游戏吗？去给我们评个分吧！", panel.showText.text);
        panel.OKButton();
        Assert.Equal(1, PlayerPrefs.GetInt("HaveRate"));
        PopupManager.Instance.ShowUpdate();
        Assert.True(Host.RunUntil(() => panel.gameObject.activeSelf));
        Assert.Equal("发现新版本，是否前往更新？", panel.showText.text);
        panel.OKButton();
        // DeleteAll clears HaveRate, so a new RateButton stays active.
        PlayerPrefs.DeleteAll();
        var button = new GameObject().AddComponent<RateButton>();
        Host.Frame();
        Assert.True(button.gameObject.activeSelf);
        button.ToRate();
        // The rate prompt, the update prompt and the rate button all open the same
        // comment_download_link. ToRate also sets HaveRate.
        Assert.Equal(new[] { link, link, link }, Host.OpenedUrls);
        Assert.Equal(1, PlayerPrefs.GetInt("HaveRate"));
    }

    [Fact]
    public void PromptsAndRateButtonStayAwayWhenRatedUpToDateSwitchedOffOrUnderReview()
    {
        LoadingSceneWithSwitches();
        var panel = PublicCanvas.Instance.popUpTwoButtonPanel;
        PlayerPrefs.SetInt("HaveRate", 1);
        PopupManager.Instance.ShowRate();
        Assert.False(panel.gameObject.activeSelf);
        PlayerPrefs.DeleteAll();
        // At version 1.1.0 no update is offered. The finally block puts back 1.0.0, which the
        // other tests rely on.
        Application.version = "1.1.0";
        try
        {
            PopupManager.Instance.ShowUpdate();
            Host.WaitForRequests();
            Host.Run(0.2f);
            Assert.False(panel.gameObject.activeSelf);
        }
        finally { Application.version = "1.0.0"; }
        // The switch off first, then review mode with the switch on.
        for (int review = 0; review < 2; review++)
        {
            // Loop pass 0 turns the comment switch off. Pass 1 turns it on but sets review mode,
            // and neither the button nor the prompt may show in either case.
            InterfaceManager.IsFakeGame = review == 1;
            InterfaceManager.Instance.hlInterface.comment_ctrl_switch = review;
            var button = new GameObject().AddComponent<RateButton>();
            PopupManager.Instance.ShowRate();
            Host.Frame();
            Assert.False(button.gameObject.activeSelf);
            Assert.False(panel.gameObject.activeSelf);
        }
    }

    /// <summary>
    /// The text is set before AutoLocalization is added, so it serves as the key when the component
    /// starts.
    /// </summary>
    static Text Label(string key)
    {
        var label = LoadingScene.Add<Text>(null, "Label");
        label.text = key;
        label.gameObject.AddComponent<AutoLocalization>();
        return label;
    }

    [Fact]
    public void LabelsImagesAndChineseOnlyObjectsFollowTheLanguage()
    {
        Localization.language = "English";
        var label = Label("继续");
        var image = LoadingScene.Add<Image>(null, "Image");
        var local = image.gameObject.AddComponent<AutoLocalizationImage>();
        local.cnSprite = new Sprite();
        local.enSprite = new Sprite();
        var hide = LoadingScene.Add<EnglishHide>(null, "Hide");
        // One frame runs Start. English picks the en sprite and hides the EnglishHide object.
        Host.Frame();
        Assert.Equal("Continue", label.text);
        Assert.Same(local.enSprite, image.sprite);
        Assert.False(hide.gameObject.activeSelf);
    }

    [Fact]
    public void MissingKeysShowThemselvesAndLabelsFollowALanguageSwitch()
    {
        var label = Label("继续");
        var missing = Label("no such key");
        Host.Frame();
        Localization.language = "English";
        // ReflashAll re-translates labels that have already started, and a key with no entry is
        // shown as it is.
        AutoLocalization.ReflashAll();
        Assert.Equal("Continue", label.text);
        Assert.Equal("no such key", missing.text);
        // ResetKey translates at once on a started label.
        AutoLocalization.ResetKey(label, "放弃");
        Assert.Equal("Cancel", label.text);
        var early = Label("继续"); // its key is set before its Start
        // On a label that has not started yet, ResetKey still replaces the key. Switching back to
        // Chinese then shows the new key, not the first one.
        AutoLocalization.ResetKey(early, "放弃");
        Host.Frame();
        Localization.language = "Chinese";
        AutoLocalization.ReflashAll();
        Assert.Equal("放弃", early.text);
    }

    static PublicCanvas Canvas()
    {
        LoadingScene.Build();
        // Only PublicCanvas's popups are kept acting during the timed runs below.
        UnityEngine.Object.Destroy(GameObject.Find("LoadingMenu"));
        Host.Frame();
        return PublicCanvas.Instance;
    }

    [Fact]
    public void PopupsShowLocalizedTextAndRunTheirOkAction()
    {
        var c = Canvas();
        Localization.language = "English";
        int ok = 0;
        PopUpPanel.Show("hello", () => ok++);
        // 0.6 seconds lets the open animation reach full scale.
        Host.Run(0.6f);
        Assert.Equal("hello", c.popUpPanel.showText.text);
        Assert.Equal(Vector3.one, c.popUpPanel.pane.localScale);
        // Closing the one-button popup runs its action, so ok becomes 1.
        c.popUpPanel.CloseButton();
        Assert.False(c.popUpPanel.gameObject.activeSelf);
        PopUpTwoButtonPanel.Show("继续", () => ok++);
        var two = c.popUpTwoButtonPanel;
        // The message, the OK label and the close label are all localized.
        Assert.Equal(new[] { "Continue", "Continue", "Cancel" }, new[] { two.showText.text, two.okButtonText.text, two.closeButtonText.text });
        // Closing the two-button popup does not run the action, so ok stays 1. Only OK raises it
        // to 2.
        two.CloseButton();
        Assert.Equal(1, ok);
        PopUpTwoButtonPanel.Show("继续", () => ok++);
        two.OKButton();
        Assert.Equal(2, ok);
        Assert.False(two.gameObject.activeSelf);
    }

    [Fact]
    public void TipRoundAndLightShakePopupsGoAwayByThemselves()
    {
        var c = Canvas();
        // Shown for one second, the tip sits at x 0 after 0.5 seconds and has slid to -1000 by 2
        // seconds.
        TipPanel.Show("提示", 1);
        Host.Run(0.5f);
        Assert.Equal(0, c.tipPanel.pane.transform.localPosition.x);
        Assert.Equal("提示", c.tipPanel.showText.text);
        Host.Run(1.5f);
        Assert.Equal(-1000, c.tipPanel.pane.transform.localPosition.x);
        LightShakePopup.Show();
        Host.Run(0.4f);
        // Mid-fade at 0.4 seconds the alpha lies between 0.1 and 0.45, and the popup is hidden by
        // 0.9 seconds.
        Assert.InRange(c.lightShakePopup.lightShake.color.a, 0.1f, 0.45f);
        Host.Run(0.5f);
        Assert.False(c.lightShakePopup.gameObject.activeSelf);
        LightShakePopup.Show();
        Host.Run(0.5f);
        LightShakePopup.Show(); // shown again: the hide waits for the new fade
        // One second after the first show it is still visible because of the restart, and it is
        // hidden 0.9 seconds after the second show.
        Host.Run(0.5f);
        Assert.True(c.lightShakePopup.gameObject.activeSelf);
        Host.Run(0.4f);
        Assert.False(c.lightShakePopup.gameObject.activeSelf);
        RoundPopup.Show();
        // The round popup hides itself after 30 seconds: it is visible at 29.5 and gone at 30.5.
        Host.Run(29.5f, 0.5f);
        Assert.True(c.roundPopup.gameObject.activeSelf);
        Host.Run(1, 0.5f);
        Assert.False(c.roundPopup.gameObject.activeSelf);
        RoundPopup.Show();
        Host.Run(20, 0.5f);
        RoundPopup.Hide();
        RoundPopup.Show(); // the next wait gets its own 30 seconds
        // 35 seconds after the first show but only 15 after the second, it is still visible.
        Host.Run(15, 0.5f);
        Assert.True(c.roundPopup.gameObject.activeSelf);
    }

    [Fact]
    public void TweensSwingAndComeBackShakeAndScale()
    {
        // Enabling puts the swing at -target right away. Two loops with a one-second delay follow,
        // while the scale tween rises to its target and comes back.
        var back = LoadingScene.Add<DotweenRotateBack>(null, "Back", false);
        back.rotateTarget = new Vector3(0, 0, 15);
        back.loopTimes = 2;
        back.delayTime = 1;
        var shake = LoadingScene.Add<DotweenRotateShake>(null, "Shake", false);
        var scale = LoadingScene.Add<DotweenScaleUnit>(null, "Scale", false);
        scale.scaleTarget = Vector3.one * 2;
        foreach (var t in new Component[] { back, shake, scale }) t.gameObject.SetActive(true);
        Assert.Equal(-15, Z(back), 2);
        float most = 0;
        for (int i = 0; i < 4; i++)
        {
            Host.Frame(0.125f);
            most = Math.Max(most, Math.Abs(Z(shake)));
        }
        Assert.True(most > 0.1f);
        // The shake must have moved by more than 0.1 and be back at 0 after 0.5 seconds. By then
        // the swing is at +15 and the scale at 2.
        Assert.Equal(0, Z(shake), 2);
        Assert.Equal(15, Z(back), 2);
        Assert.Equal(Vector3.one * 2, scale.transform.localScale);
        Host.Frame(0.5f);
        // After one second the swing is back at -15 and the scale back to one. After 1.35 seconds
        // the swing rests at 0.
        Assert.Equal(-15, Z(back), 2);
        Assert.Equal(Vector3.one, scale.transform.localScale);
        Host.Frame(0.1f);
        Host.Frame(0.25f);
        Assert.Equal(0, Z(back), 2);
        // Disabling the object pauses its tween, so the scale holds.
        scale.gameObject.SetActive(false);
        var held = scale.transform.localScale;
        Host.Frame(0.25f);
        Assert.Equal(held, scale.transform.localScale);
        back.gameObject.SetActive(false); // enabled again before its next start: that start no longer comes
        back.gameObject.SetActive(true);
        Host.Frame(0.6f);
        // 12.14 is where the swing is expected to stand 0.6 seconds after being enabled again.
        Assert.Equal(12.14f, Z(back), 2);

        // Enabled again, an endless swing starts over from -15, and only the new one turns it.
        var swing = LoadingScene.Add<DotweenRotateBack>(null, "Swing", false);
        swing.rotateTarget = new Vector3(0, 0, 15);
        swing.gameObject.SetActive(true);
        Host.Frame(0.25f);
        swing.gameObject.SetActive(false);
        swing.gameObject.SetActive(true);
        Host.Frame(0.25f);
        Assert.Equal(0, Z(swing), 2);
    }

    [Fact]
    public void FramesStepSpritesAndNodesWhileTransformsSpinAndUnscale()
    {
        var sprites = new[] { new Sprite(), new Sprite() };
        var image = LoadingScene.Add<Image>(null, "Anim");
        image.gameObject.AddComponent<ImageAnimation>().spriteList = sprites;
        var nodes = new[] { new GameObject("n0"), new GameObject("n1") };
        new GameObject("Nodes").AddComponent<NodeAnimation>().nodeList = nodes;
        var spin = new GameObject("Spin").AddComponent<RotateSelf>();
        spin.rotateSpeedMax = new Vector3(0, 0, 90);
        var parent = new GameObject("Parent").transform;
        parent.localScale = new Vector3(2, 4, 1);
        var child = LoadingScene.Add<IgnorParentScale>(parent, "Child");
        // After 0.35 seconds the sprite and node animations have stepped once, and after 0.7 they
        // wrap to the first. The spin is 90 times 0.35, which is 31.5, and the child's scale is
        // the inverse of the parent's: 0.5 and 0.25.
        Host.Frame(0.35f);
        Assert.Same(sprites[1], image.sprite);
        Assert.Equal(new[] { false, true }, nodes.Select(n => n.activeSelf));
        Assert.Equal(31.5f, Z(spin), 2);
        Assert.Equal(new Vector3(0.5f, 0.25f, 1), child.transform.localScale);
        Host.Frame(0.35f);
        Assert.Same(sprites[0], image.sprite);
        Assert.Equal(new[] { true, false }, nodes.Select(n => n.activeSelf));
    }

    [Fact]
    public void SoundPlaysOneBackgroundTrackAndOneShots()
    {
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.audioSource = LoadingScene.Add<AudioSource>(sound.transform, "Shot");
        sound.MenuBGM = LoadingScene.Add<AudioSource>(sound.transform, "Menu");
        sound.GameBGM = LoadingScene.Add<AudioSource>(sound.transform, "Game");
        // Each call plays only the requested track and stops the other, including when switching
        // back to the menu.
        foreach (bool menu in new[] { true, false, true })
        {
            sound.PlayBGM(menu);
            Assert.Equal(new[] { menu, !menu }, new[] { sound.MenuBGM.isPlaying, sound.GameBGM.isPlaying });
        }
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        // The one-shot writes a line to stdout. The writer is swapped and then put back in finally
        // so later output is not lost.
        try { SoundManager.PlayOneShot("click"); }
        finally { Console.SetOut(stdout); }
        Assert.Contains("Audio one shot: click", log.ToString());
    }

    [Fact]
    public void SpritesLoadByPath()
    {
        // A missing path gives null.
        Assert.Equal("blank", GameTools.GetSpriteByPath("Sprites/blank").name);
        Assert.Null(GameTools.GetSpriteByPath("Sprites/none"));
    }

    [Fact]
    public void FirstPersonInputMovesAlongTheFacing()
    {
        var player = new GameObject("Player").AddComponent<FPSInputController>();
        player.transform.localEulerAngles = new Vector3(0, 90, 0);
        Host.SetAxis("Vertical", 0.5f);
        // The zero-length frame lets the controller start. Facing yaw 90, input 0.5 for one second
        // moves 1.5 along +x.
        Host.Frame(0);
        Host.Frame(1);
        Assert.Equal(new Vector3(1.5f, 0, 0), player.transform.position);
    }

    [Fact]
    public void ObjectsHideOnTheirPlatformUnderReviewOrWhenTheirNameExists()
    {
        Application.platform = RuntimePlatform.Android;
        var android = LoadingScene.Add<SystemHide>(null, "Android");
        android.androidHide = true;
        var ios = LoadingScene.Add<SystemHide>(null, "Ios");
        ios.iosHide = true;
        InterfaceManager.IsFakeGame = true;
        var fake = LoadingScene.Add<FakeHide>(null, "Fake");
        var first = LoadingScene.Add<RemoveIfExist>(null, "UiTests.RemoveIfExist");
        var second = LoadingScene.Add<RemoveIfExist>(null, "UiTests.RemoveIfExist");
        Host.Frame();
        // On Android the Android-hidden object and the FakeHide object in review mode are hidden,
        // while the iOS one stays active. On iPhone the opposite holds.
        Assert.False(android.gameObject.activeSelf || fake.gameObject.activeSelf);
        Assert.True(ios.gameObject.activeSelf);
        Application.platform = RuntimePlatform.IPhonePlayer;
        android = LoadingScene.Add<SystemHide>(null, "Android");
        android.androidHide = true;
        ios = LoadingScene.Add<SystemHide>(null, "Ios");
        ios.iosHide = true;
        Host.Frame();
        Assert.True(android.gameObject.activeSelf && !ios.gameObject.activeSelf);
        // The second RemoveIfExist with an existing name is destroyed, so its Unity bool test is
        // false.
        Assert.True(first && !second);
    }

    [Fact]
    public void BetterListAddsAndInserts()
    {
        var list = new BetterList<string>();
        list.Add("a");
        list.Add("c");
        list.Insert(1, "b");
        Assert.Equal(new[] { "a", "b", "c" }, list.ToArray());
    }

    [Fact]
    public void BetterListKeepsOrderAndSortsStably()
    {
        var list = new BetterList<int>();
        // An empty list gives a null array, and Pop returns the default 0.
        Assert.Null(list.ToArray());
        Assert.Equal(0, list.Pop());
        for (int i = 1; i <= 5; i++) list.Add(i);
        // Out-of-range inserts append, and out-of-range RemoveAt does nothing. Trace: 1..5, then 6
        // and 7 appended, remove 3, remove index 0, then Pop 7, which leaves 2, 4, 5, 6.
        list.Insert(-1, 6);
        list.Insert(9, 7);
        Assert.True(list.Remove(3));
        Assert.False(list.Remove(9));
        list.RemoveAt(0);
        list.RemoveAt(6);
        Assert.Equal(7, list.Pop());
        Assert.Equal(new[] { 2, 4, 5, 6 }, list.ToArray());
        Assert.True(list.Contains(5));
        Assert.False(list.Contains(7));
        Assert.Equal(2, list.IndexOf(5));
        Assert.Equal(-1, list.IndexOf(3));
        var words = new BetterList<string>();
        foreach (var w in new[] { "bb", "a", "cc", "b", "aa", "c" }) words.Add(w);
        // The sort is stable: words of equal length keep their insertion order, so "cc" stays
        // before "aa".
        words.Sort((x, y) => x.Length - y.Length);
        Assert.Equal(new[] { "a", "b", "c", "bb", "cc", "aa" }, words.ToArray());
    }

    [Fact]
    public void PauseAndResumeReuploadSkinnedMeshes()
    {
        var mesh = new Mesh();
        LoadingScene.Add<SkinnedMeshRenderer>(null, "Skin").sharedMesh = mesh;
        new GameObject("bugFix").AddComponent<bugFix>();
        // One pause and resume pair is expected to leave the shared mesh's upload count at 8.
        Host.ApplicationPause(true);
        Host.ApplicationPause(false);
        Assert.Equal(8, mesh.uploads);
    }
}
