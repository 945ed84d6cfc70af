/*
 * Starts Umeng analytics from the inspector app key with a fixed channel, sends a test event, and
 * passes app pause, resume and quit to the SDK. The static SendEvent overloads route by which
 * arguments are present. No key or value sends the bare ID, a key alone goes as the second
 * argument, and a key with a value becomes a one-entry dictionary for the dictionary overload. A
 * null ID sends nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using Umeng;


public class UmengManager : MonoBehaviour
{
    public string eventId;
    public string appkey;

    void Start()
    {
        Analytics.StartWithAppKeyAndChannelId(appkey, "umeng");
        // SDK logging is on only in development builds.
        Analytics.SetLogEnabled(Debug.isDebugBuild);
        Analytics.Event(eventId);
        SendEvent("unity_test_key", "unity_test_value");
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Debug.Log("Umeng:----onPause");
            Analytics.onPause();
        }
        else
        {
            Debug.Log("Umeng:----onResume");
            Analytics.onResume();
        }
    }

    private void OnApplicationQuit()
    {
        Debug.Log("Umeng:OnApplicationQuit");
        Analytics.onKillProcess();
    }

    public static void SendEvent(string eventId, string key = null, string value = null)
    {
        //统一处理functionId参数
        if (eventId == null)
        {
            return;
        }
        //触犯友盟统计的规范
        if ((key == null) && value == null)
        {
            Analytics.Event(eventId);

            return;
        }

        //触犯友盟统计的规范
        if ((key != null) && value == null)
        {
            Analytics.Event(eventId, key);

            return;
        }

        // A value with no key falls through every branch and is dropped.
        if ((key != null) && (value != null))
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(key, value);
            SendEvent(eventId, data);
        }
    }

    public static void SendEvent(string eventId, Dictionary<string, string> data)
    {
        //统一处理functionId参数
        if (eventId == null)
        {
            return;
        }

        if (eventId != null && (data != null))
        {
            Analytics.Event(eventId, data);
        }
    }
}
