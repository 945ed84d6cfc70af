using UnityEngine;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

public class WebViewController
{
    /// <summary>
    /// Ignores a null or empty URL and forwards any other URL to the native web view.
    /// </summary>
    public static void ShowWebView(String url)
    {
        if (url == null || url.Equals(""))
        {
            return;
        }
        NativeCallers.GetInstance().ShowWebView(url);
    }
}
