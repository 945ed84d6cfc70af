/*
 * Runs the promote dialog. A reward video grants extra boost time, and a progress bar and
 * countdown text follow the messenger's speed messages. The video button's enabled state comes
 * from the stored max time. The three messenger subscriptions made in Setup are kept in
 * subscribeLists and disposed of in OnDestroy.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx.Async;
public class PromoteDialogViewModel : AbstractViewModel
{
    const string PROMOTE = "Promote";

    /// <summary>
    /// 4 × 3600 = 14400 seconds of boost added for each successful video.
    /// </summary>
    const int FOUR_TIME = 4 * 3600;
    private PromoteDialogView view;
    List<IDisposable> subscribeLists = new List<IDisposable>();

	protected override void OnStart()
	{
        InteractableButton();
    }
    /// <summary>
    /// The button is disabled before the video request, so repeated taps can't start a second
    /// request before a callback arrives.
    /// </summary>
    private void ShowVedio()
    {        

        if (view.showVedio.interactable)
        {
            view.showVedio.interactable = false;
            Debug.Log("bb     PromoteDialogViewModel点击后enabled状态" + view.showVedio.interactable);
            UmengManager.SendEvent("MainPage_DoubleAccelerate_Clicked");
            Singleton<NativeCallers>.GetInstance().ShowRewardVideo(PROMOTE);
        }
    }

	protected override void Setup()
	{
        subscribeLists.Add(messenger.Subscribe<string>("msg.ad.success", ADSuccessCallback));
        subscribeLists.Add(messenger.Subscribe<string>("msg.ad.failure", ADFailiureCallback));
        subscribeLists.Add(messenger.Subscribe<float>("msg.progress.send.speed", ShowProgress));
        view = gameObject.GetComponent<PromoteDialogView>();
        view.showVedio.onClick.AddListener(ShowVedio);
	}

    /// <summary>
    /// Runs for any failure, whatever the placement. It shows a toast and re-enables the button
    /// after the reset delay.
    /// </summary>
    private void ADFailiureCallback(string obj)
    {
        DialogFactory.Instance.ShowToast("广告展示失败！", 1.5f);
        ResetButton();
        Debug.Log("bb     PromoteDialogViewModel恢复enabled状态" + view.showVedio.interactable);
    }

    /// <summary>
    /// Acts only on the Promote placement. It starts the countdown and adds 14400 to the stored max
    /// time, then re-checks the button.
    /// </summary>
    private void ADSuccessCallback(string obj)
    {
        if (obj.Equals(PROMOTE))
        {
            messenger.Post("msg.start.countdown");
            PlayerPrefsUtil.SetFloat("msg.game.promote.maxtime", FOUR_TIME + PlayerPrefsUtil.GetFloat("msg.game.promote.maxtime"));
            UmengManager.SendEvent("MainPage_DoubleAccelerate_Success");
            ResetButton();
        }
    }

    /// <summary>
    /// Waits 0.3 seconds before working out the button's enabled state again.
    /// </summary>
    private async UniTask ResetButton()
    {
        await UniTask.Delay(TimeSpan.FromSeconds(0.3));
        InteractableButton();
    }

    /// <summary>
    /// The button is disabled only once the stored max exceeds 28800. Starting from 0, a success
    /// gives 14400 and a second gives 28800; both leave it enabled. A third gives 43200, which
    /// disables it.
    /// </summary>
    private void InteractableButton()
    {
        if (PlayerPrefsUtil.GetFloat("msg.game.promote.maxtime") > FOUR_TIME * 2)
        {
            view.showVedio.interactable = false;
        }
        else
        {
            view.showVedio.interactable = true;
        }
    }


    /// <summary>
    /// The bar fills by the fraction (max − obj) / max. With max 14400 and obj 3600 the fill is
    /// 0.75. The time label is hidden when obj is 0.
    /// </summary>
    private void ShowProgress(float obj)
    {
        Debug.Log("max:" + PlayerPrefs.GetFloat("msg.game.promote.maxtime")+"    obj:"+obj);
        view.time.gameObject.SetActive(obj!= 0);
        if (view.progress != null && view.progress.IsActive())
        {
            view.progress.fillAmount = (PlayerPrefs.GetFloat("msg.game.promote.maxtime") - obj) / PlayerPrefs.GetFloat("msg.game.promote.maxtime");
            view.time.text = TimeUtils.getTime((int)obj);
        }
    }
    void OnDestroy()
    {
        for (int i = 0; i < subscribeLists.Count; i++)
        {
            subscribeLists[i].Dispose();
        }
    }
}
