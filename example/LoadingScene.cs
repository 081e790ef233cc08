// The loading scene, built in code as the engine would load it, with the fields the scene sets.
using UnityEngine;
using UnityEngine.UI;

public static class LoadingScene
{
    /// <summary>
    /// Three store product ids, handed to the iOSSystemManager that Build makes last.
    /// </summary>
    public static readonly string[] ProductIds = { "com.example.game.vip.week", "com.example.game.vip.month", "com.example.game.vip.season" };

    public static void Build()
    {
        // In Unity a component added to an active object wakes at once. These managers therefore
        // run Awake in this order, before any of the canvases below exist.
        new GameObject("InterfaceManager").AddComponent<InterfaceManager>();
        new GameObject("AdManager").AddComponent<AdManager>();
        new GameObject("PopupManager").AddComponent<PopupManager>();
        new GameObject("LoadingMenu").AddComponent<LoadingMenu>();
        // The relays for the native messages and the SDK canvas stay in every scene.
        foreach (var relay in new[] { Add<AdBUManager>(null, "AdBUManager").gameObject, Add<EvlanixAdsManager>(null, "EvlanixAdsManager").gameObject })
            Object.DontDestroyOnLoad(relay);

        // PublicCanvas wakes here while every panel field is still null. The fields are filled
        // only after AddComponent returns, so only its later calls, such as Start, see them set.
        var canvas = new GameObject("PublicCanvas").AddComponent<PublicCanvas>();
        Transform c = canvas.transform;
        // Passing false makes the panel inactive before its component is added. It then does not
        // wake until something activates it, and by then its text and pane fields are set.
        var one = canvas.popUpPanel = Add<PopUpPanel>(c, "PopUpPanel", false);
        one.showText = Add<Text>(one.transform, "Text");
        one.buttonText = Add<Text>(one.transform, "ButtonText");
        one.pane = Add<RectTransform>(one.transform, "Pane");
        var two = canvas.popUpTwoButtonPanel = Add<PopUpTwoButtonPanel>(c, "PopUpTwoButtonPanel", false);
        two.showText = Add<Text>(two.transform, "Text");
        two.okButtonText = Add<Text>(two.transform, "OKText");
        two.closeButtonText = Add<Text>(two.transform, "CloseText");
        two.pane = Add<RectTransform>(two.transform, "Pane");
        canvas.roundPopup = Add<RoundPopup>(c, "RoundPopup", false);
        canvas.lightShakePopup = Add<LightShakePopup>(c, "LightShakePopup", false);
        canvas.lightShakePopup.lightShake = Add<Image>(canvas.lightShakePopup.transform, "LightShake");
        canvas.tipPanel = Add<TipPanel>(c, "TipPanel");
        canvas.tipPanel.showText = Add<Text>(canvas.tipPanel.transform, "Text");
        canvas.tipPanel.pane = Add<Image>(canvas.tipPanel.transform, "Pane");
        canvas.tipPanel.pane.transform.localPosition = new Vector3(-1000, 0, 0);

        var sdk = Add<HLSDKCanvas>(null, "HLSDKCanvas");
        Object.DontDestroyOnLoad(sdk);
        sdk.privacyPopUp = Add<PrivacyPopUp>(sdk.transform, "PrivacyPopUp", false);

        // As with the other managers, productIds is set only after this manager's Awake has
        // already run.
        Add<iOSSystemManager>(null, "iOSSystemManager").productIds = ProductIds;
        new GameObject("AppStorePayManager").AddComponent<AppStorePayManager>();
    }

    /// <summary>A new object under parent holding a T.</summary>
    public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        // Activation is set before AddComponent so that a component on an inactive object stays
        // unwoken. A null parent keeps the object at the scene root, which DontDestroyOnLoad
        // needs.
        go.SetActive(active);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }
}
