using System.Collections;
using Newtonsoft.Json;
using Oblador.Template;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The prompts the loading scene shows on its way to the game: update, rate and privacy.
/// </summary>
public class PopupManager : SingletonMonoBehaviour<PopupManager>
{
    public string lookupUrl = "http://127.0.0.1:5080/lookup";

    public void ShowPrivacy()
    {
        PrivacyPopUp.Show();
    }

    /// <summary>
    /// Asks for a rating unless under review, switched off or already rated.
    /// </summary>
    public void ShowRate()
    {
        EvlanixInterface hlInterface = InterfaceManager.Instance.hlInterface;
        if (InterfaceManager.IsFakeGame || hlInterface.comment_ctrl_switch == 0 || PlayerPrefs.GetInt("HaveRate", 0) == 1)
        {
            return;
        }
        Debug.Log("PopupManager: rate prompt");
        PopUpTwoButtonPanel.Show("喜欢这个游戏吗？去给我们评个分吧！", () =>
        {
            Application.OpenURL(hlInterface.comment_download_link);
            PlayerPrefs.SetInt("HaveRate", 1);
            PlayerPrefs.Save();
        });
    }

    /// <summary>
    /// Looks the published version up in the store and offers the update when it is newer than
    /// this one; a failed lookup shows nothing.
    /// </summary>
    public void ShowUpdate()
    {
        StartCoroutine(CheckUpdate());
    }

    IEnumerator CheckUpdate()
    {
        UnityWebRequest www = UnityWebRequest.Get(lookupUrl);
        yield return www.SendWebRequest();
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("PopupManager lookup error: " + www.error);
            yield break;
        }
        OnlineCheckInterface online = JsonConvert.DeserializeObject<OnlineCheckInterface>(www.downloadHandler.text);
        System.Version published, installed;
        if (online == null || online.resultCount < 1 || !System.Version.TryParse(online.results[0].version, out published)
            || !System.Version.TryParse(Application.version, out installed) || published <= installed)
        {
            yield break;
        }
        Debug.Log("PopupManager: update prompt, " + Application.version + " -> " + online.results[0].version);
        PopUpTwoButtonPanel.Show("发现新版本，是否前往更新？", () =>
        {
            Application.OpenURL(InterfaceManager.Instance.hlInterface.comment_download_link);
        });
    }
}
