/*
 * Holds the helpers behind AuthMgr: local checks of 15- and 18-digit ID numbers, the online
 * verification flow, the session report sent at quit, and small UI and time utilities. ViriReq
 * posts the form and, on status 1, chains QueryReq before calling correctCB; an error, a bad
 * status or a failed request ends in wrongCB. BehaviorReport builds a start record and an end
 * record from the stored birthday and identifier and posts them without waiting. Every request
 * reads AuthMgr.ins, so that instance must already exist.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;

public static class AuthUtils
{
    /// <summary>
    /// PlayerPrefs keys for the stored birthday text and the random player identifier.
    /// </summary>
    public const string PlayerBir = "PlayerBir";
    public const string PlayerPi = "PlayerPi";
    
    #region Auth

    /// <summary>
    /// Two-digit codes joined by 'x'. The validators accept an ID only if its first two characters
    /// occur somewhere in this string.
    /// </summary>
    private static string _IDAddress =
        "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
    
    private const string ViriUrl = "https://api.authservice.example:8080/CheckIdCard";
    private const string QueryUrl = "https://api.authservice.example:8080/QueryIdCard";
    private const string BehaveUrl = "https://api.authservice.example:8080/ReportLogInOut";

    public static void ViriReq(MonoBehaviour mono, string id, string name, System.Action<string, string> correctCB, System.Action wrongCB)
    {
        // The coroutine runs on the caller's MonoBehaviour, so it stops if that object is
        // destroyed.
        mono.StartCoroutine(ViriReqCor(mono, id, name, correctCB, wrongCB));
    }

    private static IEnumerator ViriReqCor(MonoBehaviour mono, string id, string name, System.Action<string, string> correctCB, System.Action wrongCB)
    {
        WWWForm form = new WWWForm();
        form.AddField("gameKey", AuthMgr.ins.GameKey);
        form.AddField("version", Application.version);
        form.AddField("platform", "Android");
        form.AddField("id", AuthMgr.ins.GameKey);
        // ai carries the random identifier that AuthClass saved when no birthday was found.
        form.AddField("ai", PlayerPrefs.GetString(AuthUtils.PlayerPi, ""));
        form.AddField("name", name);
        form.AddField("idNum", id);

        var req = UnityWebRequest.Post(ViriUrl, form);
        yield return req.SendWebRequest();
        var backMsg = req.downloadHandler.text;
        Debug.Log("验证响应  " + backMsg);
        // A failed request, or an answer without data, takes the error branches below.
        var info = string.IsNullOrEmpty(req.error) ? JsonConvert.DeserializeObject<ResponseInfo>(backMsg) : null;
        if (info == null) info = new ResponseInfo { errcode = -1, errmsg = req.error };
        // A missing data object maps to status -1, which falls into the failure branch below.
        var status = info.data == null ? -1 : info.data.status;
        req.Dispose();
        
        if (info.errcode == 0)
        {
            // 已经实名认证过
            if (status == 0)
            {
                correctCB(id, info.data.pi);
            }
            // 在15年之前认证过
            else if (status == 1)
            {
                // Status 1 needs a second query. The pi returned here is later handed to
                // correctCB, while the query form itself sends the stored identifier.
                QueryReq(mono, id, info.data.pi, correctCB, wrongCB);
            }
            // 认证失败
            else
            {
                Debug.Log("认证失败");
                wrongCB();
            }
        }
        else
        {
            Debug.Log("防沉迷，响应数据错误描述:  " + info.errmsg);
            wrongCB();
        }
    }
    
    private static void QueryReq(MonoBehaviour mono, string id, string ai, Action<string, string> correctCB, Action wrongCB)
    {
        mono.StartCoroutine(QueryReqCor(id, ai, correctCB, wrongCB));
    }

    private static IEnumerator QueryReqCor(string id, string ai, Action<string, string> correctCB, Action wrongCB)
    {
        WWWForm form = new WWWForm();
        form.AddField("gameKey", AuthMgr.ins.GameKey);
        form.AddField("version", Application.version);
        form.AddField("platform", "Android");
        form.AddField("id", AuthMgr.ins.GameKey);
        form.AddField("ai", PlayerPrefs.GetString(AuthUtils.PlayerPi, ""));

        var req = UnityWebRequest.Post(QueryUrl, form);
        yield return req.SendWebRequest();
        var backMsg = req.downloadHandler.text;

        var info = string.IsNullOrEmpty(req.error) ? JsonConvert.DeserializeObject<ResponseInfo>(backMsg) : null;
        if (info == null) info = new ResponseInfo { errcode = -1, errmsg = req.error };
        var status = info.data == null ? -1 : info.data.status;
        req.Dispose();
        if (info.errcode == 0)
        {
            // 已经实名认证过
            if (status == 0 | status == 1)
            {
                correctCB(id, ai);
                yield break;
            }
        }
        Debug.Log("防沉迷，响应数据错误描述:  " + info.errmsg);
        wrongCB();
    }
    #endregion
    
    #region Report

    public static void BehaviorReport()
    {
        List<CollectionsInfo> collectionsInfos = new List<CollectionsInfo>();
        var endTime = CurrentTimeStamp();
        // The session start is estimated as now minus the seconds since launch, both in Unix
        // seconds.
        var startTime = endTime - (int) Time.realtimeSinceStartup;
        // sessionId
        var sessionId = Guid.NewGuid().ToString("N");
        var deviceId = Guid.NewGuid().ToString("N");
        // Called only once auth exists, so a birthday is stored; yyyy-MM-dd becomes the integer
        // yyyyMMdd.
        var bir = int.Parse(PlayerPrefs.GetString(PlayerBir, "").Replace("-",""));
        // The birthday number is written in base 26 and prefixed to the stored identifier in both
        // records.
        var rn = AuthUtils.ConvertToCharacter(bir);
        // The start record (bt 1) and the end record (bt 0) share the session and device IDs, and
        // no numbers them 0 and 1.
        collectionsInfos.Add(new CollectionsInfo() { no = 0, si = sessionId, bt = 1, ot = startTime, ct = 0, di = deviceId, pi = rn + PlayerPrefs.GetString(PlayerPi, "")});
        collectionsInfos.Add(new CollectionsInfo() { no = 1, si = sessionId, bt = 0, ot = endTime, ct = 0, di = deviceId, pi = rn + PlayerPrefs.GetString(PlayerPi, "")});

        WWWForm form = new WWWForm();
        form.AddField("gameKey", AuthMgr.ins.GameKey);
        form.AddField("version", Application.version);
        form.AddField("platform", "Android");
        form.AddField("id", AuthMgr.ins.GameKey);
        
        form.AddField("collections", JsonConvert.SerializeObject(collectionsInfos));
        
        var req = UnityWebRequest.Post(BehaveUrl, form);
        // Sent without waiting; the result is never read or disposed.
        req.SendWebRequest();
    }
    #endregion
    
    #region 校验

    /// <summary>
    /// \d{6}      地区码
    /// (?<birthday>
    /// \d{4}      年份
    /// (0[1-9]|1[0-2]) 月份
    /// (0[1-9]|[12][0-9]|3[01]) 天日期
    /// )
    /// \d{3}      顺序码 + 校验码  共3位数字
    /// $          行尾
    /// </summary>
    /// <param name="IDCard">15位身份证号</param>
    public static bool CheckIDCard15(string IDCard)
    {
        long n = 0;
        //数字验证 
        if (long.TryParse(IDCard, out n) == false || n < Math.Pow(10, 14))
        {
            return false;
        }
        // 省市验证
        if (_IDAddress.IndexOf(IDCard.Remove(2)) == -1)
        {
            return false;
        }
        // 日期验证
        string birth = IDCard.Substring(6, 6).Insert(4, "-").Insert(2, "-");
        DateTime time = new DateTime();
        if (DateTime.TryParseExact(birth, "yy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// \d{6} 地区码
    /// (?<birthday>
    /// ( 19 | 20 ) 前2位可能是年份 如果是20装换成大于1900年的DateTime类型
    /// \d{2} 后两位年份
    /// (0[1-9]|1[0-2]) 月份
    /// (0[1-9]|[12][0-9]|3[01]) 天日期
    /// )
    /// \d{3}[0-9Xx]$ 顺序码+校验码
    /// </summary>
    /// <param name="IDCard">18位现代身份证号</param>
    public static bool CheckIDCard18(string IDCard)
    {
        long n = 0;
        // The first 17 characters must be digits without a leading zero. The whole string must
        // also parse once x or X becomes 0, so only the last character may be a letter.
        if (long.TryParse(IDCard.Remove(17), out n) == false
            || n < Math.Pow(10, 16) || long.TryParse(IDCard.Replace('x', '0').Replace('X', '0'), out n) == false)
        {
            return false; //数字验证
        }
        if (_IDAddress.IndexOf(IDCard.Remove(2)) == -1)
        {
            return false; //省份验证
        }
        string birth = IDCard.Substring(6, 8).Insert(6, "-").Insert(4, "-");
        DateTime time = new DateTime();
        // yyyy-MM-dd must parse as a real date, so impossible months or days are rejected.
        if (DateTime.TryParse(birth, out time) == false)
        {
            return false;//生日验证
        }
        string[] arrVarifyCode = "1,0,x,9,8,7,6,5,4,3,2".Split(',');
        string[] Wi = "7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2".Split(',');
        char[] Ai = IDCard.Remove(17).ToCharArray();
        int sum = 0;
        // Each of the first 17 digits is multiplied by its weight in Wi and summed. The sum modulo
        // 11 indexes arrVarifyCode, whose entry must equal the lowercased last character; for
        // example, a remainder of 2 requires x.
        for (int i = 0; i < 17; i++)
        {
            sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
        }
        long y = -1;
        Math.DivRem(sum, 11, out y);
        if (arrVarifyCode[y] != IDCard.Substring(17, 1).ToLower())
        {
            return false;//校验码验证
        }
        return true;//符合GB11643-1999标准
    }

    #endregion
    
    #region utils
    public static UnityEngine.Transform LoadPrefabs(string name, Transform parent)
    {
        // Resources.Load finds the prefab by name, and the clone's Transform is returned.
        var go = GameObject.Instantiate(Resources.Load<GameObject>(name), parent);

        return go.transform;
    }

    public static Dictionary<string, Transform> GetAllChild(Transform parent)
    {
        Dictionary<string, Transform> dic = new Dictionary<string, Transform>();

        GetAllChildFunc(dic, parent);
        
        return dic;
    }

    private static void GetAllChildFunc(Dictionary<string, Transform> dic, Transform parent)
    {
        // Keys are object names and include the root, so two descendants with the same name make
        // Add throw.
        dic.Add(parent.name, parent);

        foreach (Transform child in parent)
        {
            GetAllChildFunc(dic, child);
        }
    }
    
    /// <summary>
    /// Converts current time to timestamp
    /// </summary>
    /// <returns>Unix timestamp format</returns>
    public static long CurrentTimeStamp()
    {
        // Whole seconds since the Unix epoch, measured in UTC.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
    }

    /// <summary>
    /// 10 进制数字转其他进制
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public static string ConvertToCharacter(int n)
    {
        // Digits 0-9 then a-p give 26 symbols, and each remainder is prepended. For example, 27
        // gives remainder 1 and then 1 again, producing "11"; zero or negative input yields an
        // empty string.
        char[] source = "0123456789abcdefghijklmnop".ToCharArray();
        string result = string.Empty;
        while(n > 0)
        {
            var yu = n % 26;
            result = source[yu] + result;
            n = (n - yu) / 26;
        }
        return result;
    }
    #endregion
}
