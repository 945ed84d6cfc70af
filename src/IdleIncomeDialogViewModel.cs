/*
 * Shows what the player earned while away and offers a reward video to double it. GetIdleCoins is
 * called with a per-second rate; it reads the saved exit time, multiplies the rate by the seconds
 * elapsed and fills the three texts. Without a successful video, OnDestroy posts the plain amount
 * to the coin-add message; in either case it also disposes both ad subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using BFF;
using UniRx.Async;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class IdleIncomeDialogViewModel : AbstractViewModel
{
    /// <summary>
    /// Success callbacks for any other placement are ignored.
    /// </summary>
    private const string APP_PLACEMENT = "IdleIncome";

    private IdleIncomeDialogView view;

    /// <summary>
    /// Kept so OnDestroy can dispose both ad subscriptions.
    /// </summary>
    List<IDisposable> subscribeLists = new List<IDisposable>();

    BigDecimal idleCoins;

    protected override void Setup()
    {
        subscribeLists.Add(messenger.Subscribe<string>("msg.ad.success", ADSuccessCallback));

        subscribeLists.Add(messenger.Subscribe<string>("msg.ad.failure", ADFailiureCallback));

        view = gameObject.GetComponent<IdleIncomeDialogView>();
        view.showVedio.onClick.AddListener(ShowVedio);
    }

    protected override void OnStart()
    {
    }

    /// <summary>
    /// Unlike the success handler, this re-enables the button on any placement's failure.
    /// </summary>
    private void ADFailiureCallback(string obj)
    {
        DialogFactory.Instance.ShowToast("广告展示失败！", 1.5f);
        view.showVedio.interactable = true;
        Debug.Log("bb    IdleIncomeDialogViewModel恢复enabled状态" + view.showVedio.interactable);
    }

    private void ADSuccessCallback(string obj)
    {
        // On success this dialog hands the amount to the double dialog, which pays it twice, and
        // destroys itself with nothing left to pay through OnDestroy.
        if (obj.Equals(APP_PLACEMENT))
        {
            DialogFactory.Instance.ShowDialog("DOUBLE_IDLEINCOME_DIALOG");
            messenger.Post<BigDecimal>("double.idleincome", idleCoins);
            idleCoins = 0;

            Destroy(gameObject);
        }
    }

    public void GetIdleCoins(BigDecimal obj)
    {
        int idleTime = CalculateIdleTime();
        var idleTimeText = TimeUtils.getTime(idleTime);
        // Time strings longer than seven characters lose their last three characters, so a
        // nine-character string shows six.
        view.time.text = idleTimeText.Length > 7 ? idleTimeText.Substring(0, idleTimeText.Length - 3)  : idleTimeText;
        view.time.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        // For example, a rate of 5 over 3600 idle seconds gives 18000 coins.
        idleCoins = obj * idleTime;

        view.coin.text = idleCoins.ToString();
        view.coin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();

        view.doubleCoin.text = (idleCoins * 2).ToString();
        view.doubleCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void ShowVedio()
    {
        Debug.Log("bb    IdleIncomeDialogViewModel点击enabled状态" + view.showVedio.enabled);
        if (view.showVedio.interactable)
        {
            view.showVedio.interactable = false;
            Debug.Log("bb    IdleIncomeDialogViewModel点击后enabled状态" + view.showVedio.interactable);
            UmengManager.SendEvent("MainPage_DoubleIdleAward_Clicked", null, null);
            Singleton<NativeCallers>.GetInstance().ShowRewardVideo(APP_PLACEMENT);
        }
    }

    private int CalculateIdleTime()
    {
        int exitTime = PlayerPrefsUtil.GetInt("msg.game.exit.time");
        // Seconds elapsed since the int saved under "msg.game.exit.time".
        return (int)TimeUtils.SecondsSince(exitTime);
    }

    private void addCoins()
    {
        messenger.Post<BigDecimal>("msg.coincenter.coin.add", idleCoins);
    }

    private void OnDestroy()
    {
        // Pays the plain amount; after a successful video it was zeroed, so nothing is added
        // twice.
        addCoins();

        for (int i = 0; i < subscribeLists.Count; i++)
        {
            subscribeLists[i].Dispose();
        }
    }
}
