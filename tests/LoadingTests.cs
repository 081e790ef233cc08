/*
 * Checks the loading scene's startup. Delivered switches lead to the GameMenu scene and its
 * prompts, and the system language decides the localization. A delayed scene load is checked, and
 * failed requests must stay silent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests : World
{
    [Fact]
    public void SwitchesArriveAndTheMenuLoadsTheGame()
    {
        LoadingSceneWithSwitches();
        // With switches delivered the game is not in review mode, and both the rating prompt and
        // the privacy popup appear.
        Assert.False(InterfaceManager.IsFakeGame);
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Contains("GameMenu")));
        Assert.True(PublicCanvas.Instance.popUpTwoButtonPanel.gameObject.activeSelf);
        Assert.True(HLSDKCanvas.Instance.privacyPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void StartLoadingTakesTheSystemLanguageThenLoadsTheGameAfterThreeSeconds()
    {
        var menu = new GameObject("LoadingMenu").AddComponent<LoadingMenu>();
        try
        {
            foreach (var (system, language) in new[] { (SystemLanguage.Chinese, "Chinese"), (SystemLanguage.ChineseTraditional, "Chinese"), (SystemLanguage.French, "English") })
            {
                // The language is cleared before each call, which shows that onStartLoading sets
                // it: both Chinese variants map to Chinese and any other language to English.
                Localization.language = "";
                Application.systemLanguage = system;
                menu.onStartLoading();
                Assert.Equal(language, Localization.language);
            }
        }
        finally { Application.systemLanguage = SystemLanguage.ChineseSimplified; }
        // GameMenu is still not loaded at 2.9 seconds but is loaded by 3.1.
        Host.Run(2.9f);
        Assert.Empty(Host.LoadedScenes);
        Host.Run(0.2f);
        Assert.Equal("GameMenu", Host.LoadedScenes.Single());
    }

    [Fact]
    public void FailedRequestsRaiseNothingAndShowNothing()
    {
        LoadingScene.Build();
        // The suffix breaks both URLs, so the interface and lookup requests fail.
        InterfaceManager.Instance.interfaceUrl += "-missing";
        PopupManager.Instance.lookupUrl += "-missing";
        bool raised = false;
        InterfaceManager.Instance.onInterfaceFinish += i => raised = true;
        Host.Run(4f);
        // A failed interface request neither raises onInterfaceFinish nor loads a scene, and
        // without its data ShowUpdate shows no prompt.
        Assert.False(raised);
        Assert.Empty(Host.LoadedScenes);
        PopupManager.Instance.ShowUpdate();
        Host.Run(1f);
        Assert.False(PublicCanvas.Instance.popUpTwoButtonPanel.gameObject.activeSelf);
    }
}
