using System.Collections;
using Newtonsoft.Json;
using Oblador.Template;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Fetches the backend's switches once at Start and hands them to whoever listens to
/// onInterfaceFinish.
/// </summary>
public class InterfaceManager : SingletonMonoBehaviour<InterfaceManager>
{
    /// <summary>
    /// True while the build is under review (market_reviwed_status 0): ads and paid prompts stay hidden.
    /// </summary>
    public static bool IsFakeGame = false;

    public string interfaceUrl = "http://127.0.0.1:5080/interface";

    public EvlanixInterface hlInterface;

    public event System.Action<EvlanixInterface> onInterfaceFinish;

    IEnumerator Start()
    {
        UnityWebRequest www = UnityWebRequest.Get(interfaceUrl);
        yield return www.SendWebRequest();
        // 请求失败时不通知，保持原样
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("InterfaceManager error: " + www.error);
            yield break;
        }
        hlInterface = JsonConvert.DeserializeObject<EvlanixInterface>(www.downloadHandler.text);
        IsFakeGame = hlInterface.market_reviwed_status == 0;
        Debug.Log("InterfaceManager: switches arrived, market_reviwed_status " + hlInterface.market_reviwed_status);
        if (onInterfaceFinish != null)
        {
            onInterfaceFinish(hlInterface);
        }
    }
}
