/*
 * Drives the car's on-screen delivery cycle and the double-income countdown from messenger
 * messages. A delivery has a first leg to x = -1.1, a loading phase that fills the progress bar
 * while a coin falls, and a second leg to x = 5 that snaps the car back to the start. Each phase
 * first completes the previous phase's tween. The countdown is restored from PlayerPrefs in Awake,
 * extended by four hours for each start message, and saved on every tick and on destroy.
 */
using System;
using BFF;
using DG.Tweening;
using EventMsg;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CarViewModels : MonoBehaviour
{
    private const float firstEndPositionX = -1.1f;
    private const float secondEndPositionX = 5f;

    private const float startPositionX = -4.72f;

    /// <summary>
    /// Four hours in seconds, 4 × 3600 = 14400; one start message adds this much to the countdown.
    /// </summary>
    private const int FOUR_TIME = 4 * 3600;
    
    /// <summary>
    /// Seconds left on the double-income countdown. It is static, so every instance shares it, and
    /// zero means no countdown is running.
    /// </summary>
    public static float remainingTime;
    private CountDownTimer countDownTimer;

    private CarView carView;

    private Tweener moveSecond;

    private Tweener moveFirst;

    private Tweener tweener;

    private Messenger messenger;

    private TextMeshProUGUI progressText;

    private Tweener dropCoin;

    private void Awake()
    {
        carView = GameObject.Find("Car").GetComponent<CarView>();
        Transform cash = carView.cashProgressBar.transform.Find("CashText/Cash");
        progressText = cash.GetComponent<TextMeshProUGUI>();
        var ctx = gameObject.GetContext();
        messenger = ctx.Get<Messenger>();
        messenger.Subscribe<float>("msg.car.move.first", MoveFirst);
        messenger.Subscribe<float>("msg.car.move.second", MoveSecond);
        messenger.Subscribe<float>("msg.car.progress.load.time", ShowProgress);
        messenger.Subscribe<CarModel>("msg.car.view.update", UpdateView);
        messenger.Subscribe<BigDecimal>("msg.car.upgradle.need.coins", UpdateUpgradleNeedCoinsView);
        messenger.Subscribe("msg.start.countdown", StartCountdown);
        // Resumes a countdown left over from the previous session after the messenger
        // subscriptions are in place.
        InitPromoteTime();
    }

    private void UpdateUpgradleNeedCoinsView(BigDecimal obj)
    {
        carView.needCoin.text = obj.ToString();
    }

    void Start()
    {
        carView.upgrade.onClick.AddListener(RequestUpgrade);
        carView.Car.GetComponent<Button>().onClick.AddListener(RequestObtainCoins);

        // The coin stays hidden until ShowProgress starts a loading phase.
        carView.coin.SetActive(false);
    }


    private void RequestObtainCoins()
    {
        messenger.Post("msg.car.on.click", true);
    }

    private void RequestUpgrade()
    {
        messenger.Post("msg.request.upgrade", (int)XmlKeySotre.Kind.Car);
    }

    //显示小车运动
    private void MoveFirst(float obj)
    {
        //小车移动
        moveSecond.Complete();
        // Puts the car back at x = -4.72 so the first leg always starts from the same spot, even
        // when the second leg was cut short.
        ResetCar();
        // obj is the leg's duration in seconds; when the car arrives, msg.start.ten.show.view is
        // posted.
        moveFirst = carView.Car.transform.DOLocalMoveX(firstEndPositionX, obj)
            .OnComplete(NoviceMoveFirst);
    }

    private void NoviceMoveFirst()
    {
        messenger.Post("msg.start.ten.show.view");
    }

    private void MoveSecond(float obj)
    {
        tweener.Complete();
        moveSecond = carView.Car.transform.
            DOLocalMoveX(secondEndPositionX, obj).OnComplete(ResetCar);
    }

    private void ResetCar()
    {
        carView.Car.transform.localPosition = new Vector3(startPositionX, 0.7f, 0);
    }

    private void ShowProgress(float obj)
    {
        // Forces the first leg to its end so the car sits at the loading spot while the bar fills.
        moveFirst.Complete();
        messenger.Post("msg.car.request.msg.collect");
        carView.coin.SetActive(true);
        DropCoin();
        // Fills the bar to 1 over obj seconds. ResetFillAmount then hides the coin, which also
        // ends the DropCoin loop.
        tweener = carView.progress.DOFillAmount(1, obj).OnComplete(ResetFillAmount);
    }

    private void ResetFillAmount()
    {
        carView.coin.SetActive(false);
        carView.progress.fillAmount = 0;
    }

    private void DropCoin()
    {
        // This check guards the loop: OnComplete calls DropCoin again, so the coin keeps falling
        // from y = 2.159 to y = 1 every 0.5 s until ResetFillAmount deactivates it.
        if (carView.coin.activeSelf)
        {
            Vector2 locallyPosition = carView.coin.transform.localPosition;
            locallyPosition.y = 2.159f;
            carView.coin.transform.localPosition = locallyPosition;
            var endValue = 1f;
            if (dropCoin == null)
            {
                dropCoin = carView.coin.transform.DOLocalMoveY(endValue, 0.5f);
                // The tween is built once and kept alive, so later loading phases reuse it through
                // Restart.
                dropCoin.SetAutoKill(false);
                dropCoin.OnComplete(DropCoin);
            }
            else
            {
                dropCoin.Restart();
            }
        }
    }


    private void UpdateView(CarModel carModel)
    {
        carView.grade.text = "LV" + carModel.CarData.Grade;

        carView.needCoin.text = carModel.CarData.UpGradeNeedCoins.ToString();
        // Recomputes the layout right away so the text's width fits the new value.
        carView.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();

        carView.carSpeed.text = carModel.CarData.YieldSpeed + "/秒";
        carView.carSpeed.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();

        // Scales the bar by the model's cash fraction; for example, maxValue 1 and CashPercent
        // 0.25 give 0.25.
        carView.cashProgressBar.value = carView.cashProgressBar.maxValue * carModel.CarData.CashPercent;
        progressText.text = "+" + carModel.CarData.AddCashNumber;
        progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void InitPromoteTime()
    {
        // Resumes only when an exit time was saved and fewer seconds have passed since then than
        // the saved countdown; a countdown of 100 with 30 seconds elapsed leaves 70.
        if (PlayerPrefsUtil.GetInt("msg.game.exit.time") != 0 &&
            TimeUtils.SecondsSince(PlayerPrefsUtil.GetInt("msg.game.exit.time")) <
            PlayerPrefsUtil.GetFloat("msg.game.promote.countdown"))
        {
            remainingTime = PlayerPrefsUtil.GetFloat("msg.game.promote.countdown") -
                            TimeUtils.SecondsSince(PlayerPrefsUtil.GetInt("msg.game.exit.time"));
            PlayerPrefsUtil.SetBool("msg.game.promote.doubleincome.state", true);
            StartCountdown((int)remainingTime);
        }
        else
        {
            remainingTime = 0;
            PlayerPrefsUtil.SetBool("msg.game.promote.doubleincome.state", false);
        }
        
    }
    private void StartCountdown()
    {
        // With no countdown running, a start message sets four hours. Otherwise the old timer is
        // cancelled and four hours are added, so 600 left becomes 15000.
        if (remainingTime == 0)
        {
            remainingTime = FOUR_TIME;
            StartCountdown((int) remainingTime);
        }
        else
        {
            remainingTime += FOUR_TIME;
            if (countDownTimer != null)
            {
                countDownTimer.Cancel();
            }
            StartCountdown((int) remainingTime);
        }
        PlayerPrefsUtil.SetBool("msg.game.promote.doubleincome.state", true);
    }

    private void StartCountdown(int time)
    {
        // Stored in countDownTimer so a later start message can cancel it before replacing it.
        countDownTimer = new CountDownTimer(-10, time, OnTick, OnFinish);
    }

    private void OnTick(int type, int remainTime)
    {
        remainingTime = remainTime;
        messenger.Post("msg.progress.send.speed", (float) remainTime);
        // Saving on every tick lets InitPromoteTime resume from the latest value in the next
        // session.
        PlayerPrefsUtil.SetFloat("msg.game.promote.countdown", remainingTime);
    }
    private void OnFinish()
    {
        // Clears the countdown, the saved max time and the double-income flag, and posts 0 as the
        // speed value.
        remainingTime = 0;
        messenger.Post("msg.progress.send.speed", remainingTime);
        PlayerPrefsUtil.SetFloat("msg.game.promote.countdown", 0f);
        PlayerPrefsUtil.SetFloat("msg.game.promote.maxtime", 0f);
        PlayerPrefsUtil.SetBool("msg.game.promote.doubleincome.state", false);
    } 

    private void OnDestroy()
    {
        PlayerPrefsUtil.SetFloat("msg.game.promote.countdown", remainingTime);
    }
}
