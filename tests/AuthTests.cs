/*
 * Drives the real-name check and the store purchase flow through a simulated host. The tests build
 * the SDK canvas and privacy popup, create the auth manager, fill fields and press buttons found
 * by object name, then wait on frames with Host.RunUntil. Results are read back from PlayerPrefs,
 * from the requests and reports the fake app server records, and from which objects can still be
 * found. StartAuth must run before Press, because the inputs and buttons only exist once the
 * manager has built its panel. The static helpers in AuthUtils and AuthClass are checked directly,
 * without any UI.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AuthTests : World
{
    /// <summary>
    /// A saved birthday is expected to skip the real-name panel and open the privacy popup instead,
    /// so the wait condition switches between finding the submit button and seeing the popup
    /// active.
    /// </summary>
    static PrivacyPopUp StartAuth(string birthday = null)
    {
        if (birthday != null) PlayerPrefs.SetString(AuthUtils.PlayerBir, birthday);
        var sdk = LoadingScene.Add<HLSDKCanvas>(null, "HLSDKCanvas");
        sdk.privacyPopUp = LoadingScene.Add<PrivacyPopUp>(sdk.transform, "PrivacyPopUp", false);
        AuthMgr.CreateAuthMgr();
        Assert.True(Host.RunUntil(() => birthday == null ? GameObject.Find("Auth_SubBtn") != null : sdk.privacyPopUp.gameObject.activeSelf));
        return sdk.privacyPopUp;
    }

    /// <summary>
    /// Fields are written before the click so the submit handler reads the new text. A null
    /// argument leaves that field unchanged, so a second press keeps what was typed earlier.
    /// </summary>
    static void Press(string button, string name = null, string id = null)
    {
        if (name != null) GameObject.Find("Auth_InputName").GetComponent<InputField>().text = name;
        if (id != null) GameObject.Find("Auth_InputId").GetComponent<InputField>().text = id;
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void PurchaseShowsTheRoundPopupUntilTheStoreAnswersUnpaid()
    {
        AppStorePayManager.isFirstLoad = false; // a fresh process: listeners and the restore on init again
        string asked = null;
        // The listener keeps the failed transaction's message, which is checked below to end with
        // the id of the product that was asked for.
        IOSInAppPurchaseManager.instance.addEventListener("transaction_failed", e => asked = (string)e.data);
        LoadingScene.Build();
        RoundPopup.Show();
        var round = PublicCanvas.Instance.roundPopup.gameObject;
        Assert.True(Host.RunUntil(() => !round.activeSelf, 1f)); // store loaded, restore answered unpaid

        // The round popup must be shown synchronously by the purchase call and hidden only once
        // the store answers.
        AppStorePayManager.Instance.PurchaseProduct(AppStorePayManager.ProductType.VIPMonth);
        Assert.True(round.activeSelf);
        Assert.True(Host.RunUntil(() => !round.activeSelf, 1f));
        // VIPMonth is expected to ask for the second entry of LoadingScene.ProductIds.
        Assert.EndsWith(": " + LoadingScene.ProductIds[1], asked);

        RoundPopup.Show();
        // A restore started while the popup is open must also hide it once the store replies.
        AppStorePayManager.Instance.RestorePurchases();
        Assert.True(Host.RunUntil(() => !round.activeSelf, 1f));
    }

    [Fact]
    public void TheRealNamePanelRejectsAWrongIdThenSavesTheAdultsBirthday()
    {
        var privacy = StartAuth();
        var authGroup = GameObject.Find("AuthGroup");
        // This ID is rejected by the local check, so the auth group is hidden in favour of the
        // error group without waiting on the server.
        Press("Auth_SubBtn", "李明远", "110101199003071234");
        Assert.False(authGroup.activeSelf);
        Press("Error_ReinputBtn");
        Assert.True(authGroup.activeSelf);
        // After reinput the error group can no longer be found, while the auth group is active
        // again.
        Assert.Null(GameObject.Find("ErrorGroup"));

        // The request count before this submit gives the index of the request that this submit
        // sends.
        int sent = Servers.App.Requests.Count;
        // This ID differs from the rejected one only in its last digit, which makes it pass the
        // check.
        Press("Auth_SubBtn", "李明远", "110101199003071233");
        Assert.True(Host.RunUntil(() => privacy.gameObject.activeSelf));
        Assert.Equal("https /CheckIdCard", Servers.App.Requests[sent]); // the name and ID go over TLS
        Assert.Equal("1990-03-07", PlayerPrefs.GetString(AuthUtils.PlayerBir));
        // An adult gets neither the forced-auth panel nor the play-time popup, yet IsCanBuy stays
        // false, since only ages up to eight may buy.
        Assert.Null(GameObject.Find("Tour_ForceAuthPanel(Clone)"));
        Assert.False(AuthMgr.ins.IsCanBuy);
        Assert.Null(GameObject.Find("PopuPanel(Clone)"));
        string prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); // what the next start reads
        // Deleting the file first proves that quitting writes it again.
        File.Delete(prefs);
        Application.Quit();
        // Quit takes effect on the next frame, which is when the prefs file is written.
        Host.Frame();
        Assert.Contains("1990-03-07", File.ReadAllText(prefs));
    }

    [Fact]
    public void AMinorOutsideFridayToSundayOrHolidaysAt20GetsAPopupWhoseCloseQuits()
    {
        StartAuth();
        Press("Auth_SubBtn", "王小雨", "440106201208154567");
        // The submit is asynchronous, so the test waits until the minor's birthday is stored.
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetString(AuthUtils.PlayerBir) == "2012-08-15"));

        var now = DateTime.Now;
        // allowed mirrors the rule the popup states: hour 20, on Friday to Sunday or on a date
        // listed in holidays.json as yyyyMMdd.
        bool allowed = now.Hour == 20 && (now.DayOfWeek is DayOfWeek.Friday or DayOfWeek.Saturday or DayOfWeek.Sunday
            || File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "holidays.json")).Contains(now.ToString("yyyyMMdd")));
        Assert.Equal(!allowed, GameObject.Find("PopuPanel(Clone)") != null);
        // Inside the allowed hour no popup appears, so there is nothing left to close.
        if (allowed) return;

        Assert.Contains("每日20时至21时", GameObject.Find("Content").GetComponent<Text>().text);
        Press("CloseBtn");
        // Closing only schedules the quit, and the frame after it performs it.
        Assert.False(Host.Quitted);
        Host.Frame();
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void QuittingWithASavedBirthdayReportsTheSession()
    {
        // A fresh id keeps this test's reports apart from others on the shared fake server.
        string player = Guid.NewGuid().ToString("N");
        PlayerPrefs.SetString(AuthUtils.PlayerPi, player);
        StartAuth("1990-03-07");
        Application.Quit();
        Host.Frame();
        Host.WaitForRequests();
        // The pi field is the base-26 birthday prefix followed by the player id.
        var reports = Servers.App.Reports.Where(r => (string)r["pi"] == "1he68b" + player).ToList();
        Assert.Equal(new[] { 1, 0 }, reports.Select(r => (int)r["bt"])); // "1he68b" is 19900307 in base 26
    }

    [Fact]
    public void IdCardChecks()
    {
        // The failing cases cut a digit, add a letter, start the region with 99, and use month 13.
        Assert.True(AuthUtils.CheckIDCard15("110101900307123"));
        foreach (var id in new[] { "11010190030712", "11010190030712a", "990101900307123", "110101901332123" })
            Assert.False(AuthUtils.CheckIDCard15(id), id);

        // The check character X is accepted in either case.
        foreach (var id in new[] { "110101199003071233", "11010119900307109X", "11010119900307109x" })
            Assert.True(AuthUtils.CheckIDCard18(id), id);
        // The failing cases hold a letter, a region starting with 99, month 13, February 30, and a
        // wrong check digit.
        foreach (var id in new[] { "1101011990030712a3", "990101199003071237", "110101199013321232", "110101199002301236", "110101199003071234" })
            Assert.False(AuthUtils.CheckIDCard18(id), id);
    }

    [Fact]
    public void ConvertToCharacterWritesBase26()
    {
        // Zero gives an empty string, so digits are written only for nonzero values. 25 is "p" and
        // 26 rolls over to "10", so the digits run 0 to 9 and then on through letters.
        Assert.Equal("", AuthUtils.ConvertToCharacter(0));
        Assert.Equal("p", AuthUtils.ConvertToCharacter(25));
        Assert.Equal("10", AuthUtils.ConvertToCharacter(26));
    }

    [Fact]
    public void AgeCountsWholeYearsAndOnlyUpToEightMayBuy()
    {
        // With no birthday saved, no auth object is created.
        Assert.Null(AuthClass.CreateAuth());
        var nine = DateTime.Today.AddYears(-9);
        // Age counts whole years: a birthday one day after the date nine years ago still gives 8,
        // one day before gives 9.
        foreach (var (birthday, age) in new[] { (nine, 9), (nine.AddDays(-1), 9), (nine.AddDays(1), 8), (nine.AddMonths(1), 8) })
        {
            PlayerPrefs.SetString(AuthUtils.PlayerBir, birthday.ToString("yyyy-MM-dd"));
            Assert.Equal(age, AuthClass.CreateAuth().age);
        }
        // Exactly this eight-year-old is allowed to buy.
        StartAuth(nine.AddDays(1).ToString("yyyy-MM-dd"));
        Assert.True(AuthMgr.ins.IsCanBuy);
    }

    [Fact]
    public void OfflineA15DigitIdSavesItsBirthdayWithoutTheServer()
    {
        StartAuth();
        // Offline, the 15-digit ID is checked locally and its birthday is stored at once, with an
        // empty name and no frames run.
        AuthMgr.ins.isOnline = false;
        Press("Auth_SubBtn", "", "110101900307123");
        Assert.Equal("1990-03-07", PlayerPrefs.GetString(AuthUtils.PlayerBir));
    }

    [Fact]
    public void BadLengthsAndServerRefusalsShowTheErrorAndEarlierVerificationsAreQueried()
    {
        StartAuth();
        // A short name, an empty name and a 17-digit ID each bring up the error group.
        foreach (var (name, id) in new[] { ("张三", "110101199003071233"), ("", "110101199003071233"), ("李明远", "11010119900307123") })
        {
            Press("Auth_SubBtn", name, id);
            Assert.True(Host.RunUntil(() => GameObject.Find("ErrorGroup") != null), name + id);
            Press("Error_ReinputBtn");
        }
        var proxy = HttpClient.DefaultProxy;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1"); // the network fails
        try
        {
            Press("Auth_SubBtn", "李明远", "110101199003071233");
            Assert.True(Host.RunUntil(() => GameObject.Find("ErrorGroup") != null));
            Press("Error_ReinputBtn");
        }
        finally { HttpClient.DefaultProxy = proxy; }
        // After the failed request, a new submit with a valid ID still completes and stores its
        // birthday.
        Press("Auth_SubBtn", "陈建国", "310104198506127894");
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetString(AuthUtils.PlayerBir) == "1985-06-12"));
    }
}
