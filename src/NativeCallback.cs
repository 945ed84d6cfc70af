/*
 * Receives callbacks from the native layer; each public method takes one string. The callbacks are
 * forwarded as Messenger posts, global EventDispatcher events, or calls on AdManager and
 * TopTitileGameModel. The Messenger is taken from GameSceneController's context in Start, so that
 * controller must already exist by then.
 */
using BFF;
using Newtonsoft.Json;
using UnityEngine;

public class NativeCallback : MonoBehaviour
{
    private Messenger messenger;

    private JsonSerializerSettings settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, MissingMemberHandling = MissingMemberHandling.Ignore };
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        Context ctx = GameSceneController.Instance.gameObject.GetContext();
        messenger = ctx.Get<Messenger>();
    }


    public void NativeLoadingRealDismiss(string msg)
    {
        string key = "EVENT_KAIPING_OVER_INFO";
        EventDispatch.EventDispatcher.GlobalDispatcher().DispatchEvent(new EventDispatch.Event(key));
    }

    /// <summary>
    /// Messenger listeners receive the event id, while the global event carries only its key.
    /// AdManager is notified last.
    /// </summary>
    public void RewardVideoSuccess(string eventId)
    {
        messenger.Post("msg.ad.success", eventId);
        string key = "EVENT_REWARD_VIDEO_SUCCESS";
        EventDispatch.EventDispatcher.GlobalDispatcher().DispatchEvent(new EventDispatch.Event(key));

        AdManager.GetInstance().OnRewardShowOk();
    }

    public void AddSumCoinsByTime(string source)
    {
        // int.Parse throws FormatException on a non-integer string and OverflowException for
        // values outside the int range. In either case the coin model is not touched.
        int v = int.Parse(source);
        TopTitileGameModel.Instance.AddSumCoinsByTime(v);
    }

    public void ChangeSuperCash(string source)
    {
        int cash = int.Parse(source);
        TopTitileGameModel.Instance.AddCash(cash);
    }

    public void RewardVideoFailure(string eventId)
    {
        messenger.Post("msg.ad.failure", eventId);
        string key = "EVENT_REWARD_VIDEO_FAILED";
        EventDispatch.EventDispatcher.GlobalDispatcher().DispatchEvent(new EventDispatch.Event(key));
    }

    public void CalendarPermissionCB(string data)
    {
        Debug.Log("CalendarPermissionCB:" + data);
    }

    public void InterstitialAdShowSuccess(string data)
    {
        AdManager.GetInstance().OnInterstitialShowOk();
    }

    public void InterstitialAdShowFailed(string data)
    {
    }

    /// <summary>
    /// The time delta is passed on unparsed, as the event's Value string.
    /// </summary>
    public void OnApplicationToForground(string timeDelta)
    {
        EventDispatch.Event fgEvent = new EventDispatch.Event("EVENT_APP_ENTER_FORGROUND");
        fgEvent.Value = timeDelta;
        EventDispatch.EventDispatcher.GlobalDispatcher().DispatchEvent(fgEvent);
    }
    
}
