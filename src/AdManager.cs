using UnityEngine;

/// <summary>
/// Remembers which placement the reward video on screen was asked for.
/// </summary>
public class AdManager : Singleton<AdManager>
{
    public string CurrentRewardVideoSource { get; set; }

    public void OnRewardShowOk()
    {
        CurrentRewardVideoSource = null;
    }

    public void OnInterstitialShowOk()
    {
        Debug.Log("AdManager OnInterstitialShowOk");
    }
}
