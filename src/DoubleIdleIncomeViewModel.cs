/*
 * Shows an idle-income amount and its double, and pays the doubled amount when the dialog is
 * destroyed. Setup subscribes to "double.idleincome", which IdleIncomeDialogViewModel posts right
 * after opening this dialog; the receive button only presses the dialog's close button, and
 * OnDestroy posts idleCoins × 2 to the coin-add message before disposing the subscription.
 */
using System;
using System.Numerics;
using BFF;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class DoubleIdleIncomeViewModel : AbstractViewModel
{
    private DoubleIdleIncomeDialogView view;

    BigDecimal idleCoins;

    IDisposable subscription;

    protected override void OnStart()
    {
        UmengManager.SendEvent("MainPage_DoubleDialog_Success", DateTime.Now.ToString(), null);
    }

    protected override void Setup()
    {
        view = gameObject.GetComponent<DoubleIdleIncomeDialogView>();

        subscription = messenger.Subscribe<BigDecimal>("double.idleincome", AcceptIdleIncome);

        view.receive.onClick.AddListener(ReceiveIdleIncome);
    }

    private void AcceptIdleIncome(BigDecimal obj)
    {
        idleCoins = obj;

        view.noDoubleCoins.text = idleCoins.ToString();

        view.toDoubleCoins.text = (idleCoins * 2).ToString();
    }

    private void ReceiveIdleIncome()
    {
        // Payment is not made here but in OnDestroy.
        gameObject.GetComponent<DialogController>().closeBtn.onClick.Invoke();
    }

    private void AddCoins()
    {
        messenger.Post<BigDecimal>("msg.coincenter.coin.add", idleCoins * 2);
    }

    void OnDestroy()
    {
        // Paid on any destruction, whether through the receive button or another way of closing.
        AddCoins();
        subscription.Dispose();
    }
}
