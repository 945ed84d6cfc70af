/*
 * Fills one corridor's info panel: level, upgrade cost, coin count, yield speed, cash progress and
 * cash gain. SetData fills everything at once and fixes the floor. After that, each messenger
 * handler applies an update only when the message's first value equals that floor. The upgrade
 * button posts an upgrade request carrying the floor, and a broadcast button-state message can
 * switch it on or off.
 */
using BFF;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CorridorsContentViewModel : MonoBehaviour
{
    private CorridorsContentView view;
    private Messenger messenger;
    private TextMeshProUGUI progressText;
    /// <summary>
    /// Zero until SetData runs, so before then only messages tagged with floor 0 would be applied.
    /// </summary>
    private int floor;

    private void Awake()
    {
        messenger = gameObject.GetContext().Get<Messenger>();
        view = gameObject.GetComponent<CorridorsContentView>();
        // Requires a CashText/Cash child under the progress bar that carries a TextMeshProUGUI.
        progressText = view.progressBar.transform.Find("CashText/Cash").GetComponent<TextMeshProUGUI>();
        messenger.Subscribe<IntAndInt>("msg.corridors.level.ui", UpdateLevel);
        messenger.Subscribe<IntAndBigDecimal>("msg.corridors.upgrade.cost.ui", UpdateCostCoinsView);
        messenger.Subscribe<IntAndBigDecimal>("msg.corridors.yield.speed.ui", UpdateYieldSpeedView);
        messenger.Subscribe<IntAndBigDecimal>("msg.corridors.coins.count.ui", UpdateCoinCountView);
        messenger.Subscribe<IntAndFloat>("msg.corridors.cash.progress.ui", UpdateCashProgressPercent);
        messenger.Subscribe<IntAndInt>("msg.corridors.add.cash.number.ui", UpdateAddCashNumber);
        messenger.Subscribe<bool>("msg.corridor.upgradle.button.state", SetButtonState);
    }

    private void SetButtonState(bool obj)
    {
        // Only the Button component is toggled, so the button stays visible while its clicks are
        // blocked.
        view.mineUpgradeBtn.enabled = obj;
    }

    private void Start()
    {
        //增加传送带等级
        view.mineUpgradeBtn.onClick.AddListener(OnMineUpgrade);
        //依据是否完成引导控制升级按钮可点击与否
        bool isCompleteNovice = PlayerPrefsUtil.GetBool("msg.game.novice.complete");
        // Before the novice guide is complete the button starts disabled; a later button-state
        // message can enable it.
        if (!isCompleteNovice)
        {
            view.mineUpgradeBtn.enabled = false;
        }
    }

    private void OnMineUpgrade()
    {
        messenger.Post("msg.request.upgrade",floor);
    }

    private void UpdateLevel(IntAndInt msg)
    {
        if(msg.Data1 == floor)
            view.grade.text = "LV" + msg.Data2;
    }
    
    private void UpdateCostCoinsView(IntAndBigDecimal msg)
    {
        if (msg.Data1 == floor)
        {
            view.needCoin.text = msg.Data2.ToString();
            // Forces the size fitter to resize now, so the new text width applies without waiting
            // for the next layout pass.
            view.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }

    private void UpdateCoinCountView(IntAndBigDecimal msg)
    {
        if (msg.Data1 == floor)
        {
            view.mineCoin.text = msg.Data2.ToString();
            view.mineCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }

    private void UpdateYieldSpeedView(IntAndBigDecimal msg)
    {
        if (msg.Data1 == floor)
        {
            view.mineSpeed.text = msg.Data2 + "/秒";
        }
    }

    private void UpdateCashProgressPercent(IntAndFloat msg)
    {
        if (msg.Data1 == floor)
        {
            // Data2 is a fraction of the bar: with maxValue 100, a value of 0.25 sets the bar to
            // 25.
            view.progressBar.value = view.progressBar.maxValue * msg.Data2;
        }
    }
    
    private void UpdateAddCashNumber(IntAndInt msg)
    {
        if (msg.Data1 == floor)
        {
            progressText.text = "+" + msg.Data2;
            progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }

    public void SetData(CorridorData data)
    {
        floor = data.Floor;
        view.floor.text = floor.ToString();
        view.grade.text = "LV"+data.Grade;
        view.needCoin.text = data.CostUpdateCoins.ToString();
        view.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        view.mineCoin.text = data.CoinCount.ToString();
        view.mineCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        view.mineSpeed.text = data.YieldSpeed + "/秒";
        view.progressBar.value = view.progressBar.maxValue * data.CashPercent;
        progressText.text = "+" + data.AddCashNumber;
        progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
}
