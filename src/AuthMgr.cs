/*
 * Runs the anti-addiction flow from one persistent object. On start it decides whether today is
 * playable from the weekday and a holiday lookup, then loads the stored age or shows the forced
 * real-name panel. For players under 18 it polls the clock and forces a quit outside the allowed
 * hour. Verification checks the ID locally, confirms it online or offline, stores the birthday
 * taken from it and re-runs the identity step.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class AuthMgr : MonoBehaviour
{
    public static AuthMgr ins;

    public string GameKey = "YOUR_GAME_KEY";
    public bool isOnline = true;

    private bool canPlayDate;

    private AuthClass auth;

    /// <summary>
    /// 当前玩家是否可以购买？
    /// </summary>
    public bool IsCanBuy
    {
        get
        {
            // Reads auth directly, so it throws if called before InitIdentity has found a stored
            // birthday.
            return auth.age <= 8;
        }
    }
    
    public static void CreateAuthMgr()
    {
        var authMgrGO = Resources.Load<GameObject>("AuthMgr");
        GameObject.Instantiate(authMgrGO, null);
    }

    private IEnumerator Start()
    {
        if (AuthMgr.ins != null)
        {
            Destroy(this.gameObject);
            yield break;
        }
        
        AuthMgr.ins = this;
        DontDestroyOnLoad(this.gameObject);
        
        var www = UnityWebRequest.Get("http://tool.bitefu.net/jiari/?d=" + DateTime.Now.ToString("yyyyMMdd"));
        www.timeout = 5;
        // Friday is granted before the request, so a failed or timed-out lookup still leaves
        // Friday playable.
        canPlayDate = (DateTime.Now.DayOfWeek == DayOfWeek.Friday); // 周五
        yield return www.SendWebRequest();
        // 周六/周末/法定节日能玩
        canPlayDate = canPlayDate || string.IsNullOrEmpty(www.error) && www.downloadHandler.text != "0";
        www.Dispose();

        // Identity setup waits for the day lookup, so CheckTime sees the final canPlayDate.
        InitIdentity();
    }

    void InitIdentity()
    {
        auth = AuthClass.CreateAuth();

        if (auth == null)
        {
            var tip = AuthUtils.LoadPrefabs("Tour_ForceAuthPanel", null).GetComponent<TourForceAuthPanel>();
            System.Action<string, string, System.Action, System.Action> veryCB = Verification;
            tip.OnInit(veryCB);
            return;
        }

        if (auth.age < 18) StartCoroutine(CheckTime());

        PrivacyPopUp.Show();
    }

    private IEnumerator CheckTime()
    {
        while (true)
        {
            // Checked once a minute. An unplayable day, or any hour other than 20, shows the
            // notice, and its close button quits the app.
            if (!canPlayDate || DateTime.Now.Hour != 20)
            {
                System.Action popCB = () =>
                {
                    Application.Quit();
                };

                var pop = AuthUtils.LoadPrefabs("PopuPanel", null).GetComponent<PopPanel>();
                pop.OnInit("根据国家新闻出版署《关于防止未成年人沉迷网络游戏的通知》，仅可在周五六日和法定节假日每日20时至21时向未成年人提供一小时服务", popCB);
                yield break;
            }
            
            yield return new WaitForSeconds(60);
        }
    }

    private void OnApplicationQuit()
    {
        if (auth != null && isOnline)
        {
            AuthUtils.BehaviorReport();
        }
    }

    private void Verification(string name, string id, System.Action correctCB, System.Action wrongCB)
    {
        if ((id.Length == 15 && AuthUtils.CheckIDCard15(id)) || (id.Length == 18 && AuthUtils.CheckIDCard18(id)))
        {
            System.Action<string, string> cb = (resId, pi) =>
            {
                correctCB();

                ViriPass(resId);
                
                // Re-running InitIdentity now finds the saved birthday, so auth is set and the
                // time check starts if needed.
                InitIdentity();
            }; // string 是身份证号 string 是 ai

            if (isOnline)
            {
                AuthUtils.ViriReq(this, id, name, cb, wrongCB);
            }
            else
            {
                // When offline, the typed ID counts as verified and is paired with the locally
                // stored identifier.
                cb(id, PlayerPrefs.GetString(AuthUtils.PlayerPi, ""));
            }
        }
        else
        {
            wrongCB();
        }
    }
    
    void ViriPass(string id)
    {
        var birStr = "";
        
        if (id.Length == 15)
        {
            // A 15-digit ID holds yyMMdd at offset 6. It becomes yy-MM-dd, then 19yy-MM-dd.
            birStr = id.Substring(6, 6).Insert(4, "-").Insert(2, "-");
            
            birStr = "19" + birStr; 
        }
        else if (id.Length == 18)
        {
            // An 18-digit ID holds yyyyMMdd at offset 6, which becomes yyyy-MM-dd for AuthClass to
            // split.
            birStr = id.Substring(6, 8).Insert(6,"-").Insert(4, "-");
        }
        
        PlayerPrefs.SetString(AuthUtils.PlayerBir, birStr);
    }
}
