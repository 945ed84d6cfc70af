/*
 * Binds the Elevator scene object's view to messenger messages. It moves the elevator, fills its
 * progress bar, and refreshes the level, speed, upgrade cost, cash bar and load indicator as data
 * arrives. Clicks on the elevator and on its upgrade button go back out as request messages, so
 * the view keeps no game values of its own.
 */
using BFF;
using DG.Tweening;
using EventMsg;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ElevatorViewModels : MonoBehaviour
{
    //电梯
    private ElevatorView elevatorView;

    private Messenger messenger;

    //进度条上面的钱数
    private TextMeshProUGUI progressText;

    private void Awake()
    {
        elevatorView = GameObject.Find("Elevator").GetComponent<ElevatorView>();
        Transform cash = elevatorView.cashProgressBar.transform.Find("CashText/Cash");
        progressText = cash.GetComponent<TextMeshProUGUI>();
        var ctx = gameObject.GetContext();
        messenger = ctx.Get<Messenger>();
        messenger.Subscribe<ElevatorLocationAndTime>("msg.elevator.move.locationAndTime", Move);
        messenger.Subscribe<float>("msg.elevator.progress.load.time", ShowProgress);
        messenger.Subscribe<ElevatorModel>("msg.elevator.view.update", UpdateView);
        messenger.Subscribe<BigDecimal>("msg.elevator.yieldspeed.update", UpdateYieldSpeed);
        messenger.Subscribe<BigDecimal>("msg.elevator.upgradle.need.coins", UpdateUpgradleNeedCoinsView);
        messenger.Subscribe<BigDecimal>("msg.elevator.load.update", UpdateElevatorLoadView);

    }

    private void Start()
    {
        elevatorView.upgrade.onClick.AddListener(RequestUpgrade);
        // A click posts the elevator click message and then msg.step.nine, in that order.
        elevatorView.ElevatorButton.GetComponent<Button>().onClick.AddListener(InitMoveDown);
    }

    private void InitMoveDown()
    {
        messenger.Post("msg.elevator.on.click", true);
        messenger.Post("msg.step.nine");
    }

    private void RequestUpgrade()
    {
        messenger.Post("msg.request.upgrade", (int) XmlKeySotre.Kind.Elevator);
    }

    private void Move(ElevatorLocationAndTime elevatorLocationAndTime)
    {
        // Moves only on Y, to the message's location over its move time in seconds.
        elevatorView.Elevator.transform
            .DOLocalMoveY(elevatorLocationAndTime.ElecatorLocation, elevatorLocationAndTime.ElecatorMoveTime);
    }

    private void ShowProgress(float obj)
    {
        // Fills the bar to 1 over obj seconds, then sets it back to 0 for the next load.
        elevatorView.progress.DOFillAmount(1, obj).OnComplete(ResetFillAmount);
    }

    private void ResetFillAmount()
    {
        elevatorView.progress.fillAmount = 0;
    }

    private void UpdateView(ElevatorModel elevatorModel)
    {
        elevatorView.grade.text = "LV" + elevatorModel.ElevatorData.Grade;

        elevatorView.needCoin.text = elevatorModel.ElevatorData.UpGradeNeedCoins.ToString();
        elevatorView.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();

        // Reuses UpdateYieldSpeed so this path and the standalone speed message format the text
        // the same way.
        UpdateYieldSpeed(elevatorModel.ElevatorData.YieldSpeed);

        elevatorView.cashProgressBar.value = elevatorView.cashProgressBar.maxValue * elevatorModel.ElevatorData.CashPercent;
        progressText.text = "+" + elevatorModel.ElevatorData.AddCashNumber;
        progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void UpdateYieldSpeed(BigDecimal bigDecimal)
    {
        elevatorView.elevatorSpeed.text = bigDecimal + "/秒";
        elevatorView.elevatorSpeed.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void UpdateUpgradleNeedCoinsView(BigDecimal bigDecimal)
    {
        elevatorView.needCoin.text = bigDecimal.ToString();
    }

    //更新小人载入到电梯上的视图
    private void UpdateElevatorLoadView(BigDecimal obj)
    {
        var loadIndicator = elevatorView.Elevator.transform.GetChild(0).gameObject;
        // Maps the load value to one of four sprites: 0 or less, up to 0.5, below 1, and 1 or
        // more. For example, 0.75 picks sprites[2] and exactly 0.5 picks sprites[1].
        if (obj <= 0)
        {
            loadIndicator.GetComponent<SpriteRenderer>().sprite = elevatorView.sprites[0];
        }
        else if(obj <= 0.5)
        {
            loadIndicator.GetComponent<SpriteRenderer>().sprite = elevatorView.sprites[1];
        }
        else if (obj < 1)
        {
            loadIndicator.GetComponent<SpriteRenderer>().sprite = elevatorView.sprites[2];
        }
        else
        {
            loadIndicator.GetComponent<SpriteRenderer>().sprite = elevatorView.sprites[3];
        }
    }
}
