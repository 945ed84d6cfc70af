/*
 * Wraps static calls into two Java classes on Android through AndroidJavaClass, and is reached
 * through the shared instance from Singleton. Each class wrapper is created lazily on first use
 * and cached, so later calls reuse it. Most methods pass their arguments straight through and
 * return the Java result. A few also touch game state: one records the reward video source in
 * AdManager, and another reads the title model to build lottery values. AndroidJavaClass calls
 * only work in an Android player.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
/// <summary>
/// 节点 api
/// </summary>
public class NativeCallers : Singleton<NativeCallers>
{
    /// <summary>
    /// 
    /// Android 节点
    /// 
    /// </summary>
    private AndroidJavaClass nativeAPI;
    /// <summary>
    /// Creates the Java class wrapper on the first call; every later call returns the cached one.
    /// </summary>
    private AndroidJavaClass GetNativeAPI()
    {
        if (this.nativeAPI == null)
        {
            this.nativeAPI = new AndroidJavaClass("com.blackberry.idle.cn.unity.support.NativeAPI");
        }
        return this.nativeAPI;
    }

    private AndroidJavaClass wheelAPI;
    /// <summary>
    /// Same lazy caching for the second class, which is used only by the reward video and lottery
    /// wheel calls.
    /// </summary>
    private AndroidJavaClass GetWheelAPI()
    {
        if (this.wheelAPI == null)
        {
            this.wheelAPI = new AndroidJavaClass("com.blackberry.monetization.unity.support.WheelNativeAPI");
        }
        return this.wheelAPI;
    }



    /// <summary>
    /// 开屏通知原生层加载资源
    /// </summary>
    public void NotifyStartLoadProgress(int progress)
    {
        this.GetNativeAPI().CallStatic("updateLoadProgress", progress);
    }

    /// <summary>
    /// 获取原生层slf4j是否isDebugEnabled
    /// </summary>
    public bool IsDebug()
    {
        return this.GetNativeAPI().CallStatic<bool>("isDebug");
    }

    /// <summary>
    /// 通知原生层隐藏加载页
    /// </summary>
    public void HideLoading()
    {
        this.GetNativeAPI().CallStatic("hideLoading");
    }

    /// <summary>
    /// 获取原生层的安全区域信息
    /// </summary>
    public JObject GetSafeAreaInfo()
    {
        // A null or empty reply gives null rather than an empty object. A non-empty reply that is
        // not valid JSON makes JObject.Parse throw.
        string response = this.GetNativeAPI().CallStatic<string>("getSafeAreaInsets");
        if (!string.IsNullOrEmpty(response))
        {
            return JObject.Parse(response);
        }
        return null;
    }

    /// <summary>
    /// 刘海屏情况下top可能没在statusBar标识的顶部，保险起见再额外加一点top
    /// </summary>
    public bool HaveExtraTopSafeDistance()
    {
        return this.GetNativeAPI().CallStatic<bool>("shouldAddExtraTopSafeDistance");
    }

    public void ShowErrorNativeDialog(string condition, string log)
    {
        this.GetNativeAPI().CallStatic("showErrorLogDialog", condition, log);
    }


    public void ProfilePage(string headimg, string username, bool isWx)
    {
        this.GetNativeAPI().CallStatic("startProfilePage", headimg, username, isWx);
    }


    /// <summary>
    /// Stores the source in AdManager.CurrentRewardVideoSource before asking the native side to
    /// show the video. The result of the native call is not read, so this always returns true.
    /// </summary>
    public bool ShowRewardVideo(string source)
    {
        AdManager.GetInstance().CurrentRewardVideoSource = source;
        this.GetWheelAPI().CallStatic("showRewardVideo", source);
        return true;
    }
    
    public void OpenLotteryWheel()
    {
        var topTitleData = TopTitileGameModel.Instance.getData();
        var superCash = topTitleData.SuperCash.ToString();

        // Idle coins are multiplied by 10 and converted with RealValue; for example, idle coins of
        // 3 send the RealValue of 30. SuperCash is sent as its ToString text.
        var cashValue = (topTitleData.IdleCoins * 10).RealValue();

        this.GetWheelAPI().CallStatic("openLotteryWheel", superCash, cashValue);
    }
    public void StartRewardPageWithHp(string eventId, double value, int rewardEventType, int rewardEventId, int totalCoin, string source)
    {
        this.GetNativeAPI().CallStatic("startRewardPageWithHp", eventId, value, rewardEventType, rewardEventId, totalCoin, source);
    }

    public void ShowGameAd(string source, float adHeightRate = 0.35f)
    {
        this.GetNativeAPI().CallStatic("showGameRoundAd", source);
    }

    public void ShowGameNativeAd(string source, float adHeightRate = 0.35f)
    {
        // adHeightRate defaults to 0.35 and is also written to the Unity log along with the
        // source.
        this.GetNativeAPI().CallStatic("showGameNativeAd", source, adHeightRate);
        Debug.LogFormat("ShowGameNativeAd:{0},adHeightRate={1}", source, adHeightRate);
    }

    public void HideGameRoundAd()
    {
        this.GetNativeAPI().CallStatic("hideGameRoundAdView");
    }

    public void ReportTask(int eventType)
    {
        this.GetNativeAPI().CallStatic("reportTask", eventType);
    }

    public void LogEvent(string eventID, JObject log)
    {
        // The JObject is serialized to JSON text with ToString, so a null log throws
        // NullReferenceException here.
        this.GetNativeAPI().CallStatic("logEvent", eventID, log.ToString());
    }

    public bool StartWxShare(string msg, bool hasInviteCode)
    {
        return this.GetNativeAPI().CallStatic<bool>("startWxShare", msg, hasInviteCode);
    }

    public bool WxSharePopupSwitch()
    {
        return this.GetNativeAPI().CallStatic<bool>("wxSharePopupSwitch");
    }

    public void ShowInterstitialAd(string source)
    {
        this.GetNativeAPI().CallStatic("showInterstitial", source);
        Debug.LogFormat("ShowInterstitialAd:{0}", source);
    }

    public bool WeChatSharePic(string picPath, bool toFriend = true)
    {
        return this.GetNativeAPI().CallStatic<bool>("wxSharePic", picPath, toFriend);
    }

    public bool WeChatInstalled()
    {
        return this.GetNativeAPI().CallStatic<bool>("weChatInstalled");
    }

    public string GetUUID()
    {
        return "";
    }
    public int GetInterstitialInterval()
    {
        return this.GetNativeAPI().CallStatic<int>("getInsterstitialInterval");
    }

    public bool CanShowInterstitialForLVU()
    {
        return this.GetNativeAPI().CallStatic<bool>("canShowAdForLVU");
    }

    public bool HasCalendarPermissions()
    {
        return this.GetNativeAPI().CallStatic<bool>("hasCalendarPermissions");
    }

    public void ApplyCalendarPermissions()
    {
        this.GetNativeAPI().CallStatic("applyCalendarPermissions");
    }

    public bool IsCalendarOpen()
    {
        return this.GetNativeAPI().CallStatic<bool>("isCalendarOpen");
    }

    public int GetMainBgmValue()
    {
        return this.GetNativeAPI().CallStatic<int>("getMainBgmValue");
    }

    public int GetJudgeBgMValue()
    {
        return this.GetNativeAPI().CallStatic<int>("getJudgeBgmValue");
    }

    public int GetPoetryBgmValue()
    {
        return this.GetNativeAPI().CallStatic<int>("getPoetryBgmValue");
    }

    public string GetPrivacyUrl()
    {
        return this.GetNativeAPI().CallStatic<string>("getPrivacyUrl");
    }

    public string GetUserTermsUrl()
    {
        return this.GetNativeAPI().CallStatic<string>("getUserTermsUrl");
    }

    public void OpenMarket()
    {
        this.GetNativeAPI().CallStatic("openMarket");
    }

    public void OpenFeedback()
    {
        this.GetNativeAPI().CallStatic("openFeedback");
    }

    public bool IsNewUserFirstLogin()
    {
        return this.GetNativeAPI().CallStatic<bool>("isNewUserFirstLogin");
    }

    /// <summary>
    /// defaultValue is passed to the native side rather than applied here.
    /// </summary>
    public string GetAutopilotStringValue(string topic, string key, string defaultValue)
    {
        return this.GetNativeAPI().CallStatic<string>("getAutopilotStringValue", topic, key, defaultValue);
    }

    public void ShowWebView(string url)
    {
        this.GetNativeAPI().CallStatic("showWebViewByUrl", url);
    }
}
