/*
 * Moves from a loading screen to the scene named by sceneName. When InterfaceManager reports a
 * finished interface, it waits three seconds, shows the update, rate and privacy popups and a
 * splash interstitial, then loads the scene. onStartLoading instead sets the language from the
 * system language and loads the scene three seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Oblador.Template;

public class LoadingMenu : MonoBehaviour
{


    public string sceneName = "GameMenu";
    bool isGo = false;

    void Start()
    {
        if (InterfaceManager.Instance != null)
        {
            InterfaceManager.Instance.onInterfaceFinish += HandleonInterfaceFinish;
        }
    }

    void HandleonInterfaceFinish(EvlanixInterface obj)
    {
        float delayToMenu = 3;
        Invoke("GotoMainScene", delayToMenu);
    }
    public void GotoMainScene()
    {
        // isGo keeps repeated finish events from running the popups, ad and load twice;
        // onStartLoading clears it.
        if (isGo)
        {
            return;
        }
        if (InterfaceManager.Instance)
        {
            // Unsubscribing first keeps the manager from calling back into this object once the
            // scene changes.
            InterfaceManager.Instance.onInterfaceFinish -= HandleonInterfaceFinish;
        }
        if (PopupManager.Instance != null)
        {
            PopupManager.Instance.ShowUpdate();
            PopupManager.Instance.ShowRate();
            PopupManager.Instance.ShowPrivacy();
        }
        if (AdManager.Instance != null)
        {
            AdManager.Instance.ShowSplashInterstitial();
        }
        isGo = true;
        SceneManager.LoadScene(sceneName);
    }
    public void GoGame()
    {
        // Loads directly, without the popups, the ad or the isGo guard.
        SceneManager.LoadScene(sceneName);
    }

    public void onStartLoading()
    {
        isGo = false;
        // All three Chinese system languages map to "Chinese"; every other language maps to
        // "English".
        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            Localization.language = "Chinese";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Localization.language = "Chinese";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Localization.language = "Chinese";
        }
        else
        {
            Localization.language = "English";
        }

        Invoke("GoGame", 3);
    }
}
