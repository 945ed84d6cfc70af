/*
 * Drives the panel below the last corridor from messenger messages. Its barrier status (normal,
 * locked, waiting, unlocked) is shown by SetStatus and stored in PlayerPrefs under BARRIER_STATUS,
 * so a restart can restore it. InitView must arrive before the other handlers run, as they read
 * datas; it and Addmine move the panel down one corridor height per corridor and choose the status
 * from the corridor count, with a barrier whenever count + 1 is a multiple of 10. Button clicks
 * only post request messages; the wait's start, countdown and end come back as messages handled
 * here.
 */
using System;
using System.Collections.Generic;
using BFF;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
public class CorridorBottomViewModel : AbstractViewModel
{
    private CorridorBottomView view;
    /// <summary>
    /// Also the reward-video placement name; ADCallback reacts only to this value.
    /// </summary>
    public const string BARRIER = "barrier";
    const string BARRIER_STATUS = "barrier_status";
    const int CLICK_INTERVAL = 5000;

    const int NOMAL_TYPE = 0;
    const int LOCKED_BARRIER = 1;
    const int WAITING_BARRIER = 2;
    const int UNLOCKED_BARRIER = 3;

    /// <summary>
    /// Total wait from the last waiting-start message, the denominator of the progress fill; 1
    /// until one arrives.
    /// </summary>
    int totalTime = 1;

    IReadOnlyList<CorridorData> datas;

    protected override void Setup()
    {
        view = gameObject.GetComponent<CorridorBottomView>();
        messenger.Subscribe<IReadOnlyList<CorridorData>>("msg.corridors.init.view", InitView);
        messenger.Subscribe<CorridorData>("msg.corridors.add.corridor", Addmine);
        messenger.Subscribe<CorridorBottomData>("msg.corridors.bottom.ui", UpdateNomalView);
        messenger.Subscribe<IntAndInt>("msg.barrier.count.down", UpdateWaitingData);
        messenger.Subscribe("msg.barrier.waiting.end", BarrierWaitingEnd);
        messenger.Subscribe<int>("msg.barrier.waiting.start", StartUnlockBarrier);
        messenger.Subscribe<string>("msg.ad.failure", ADCallback);
        messenger.Subscribe<string>("msg.ad.success", ADCallback);
    }

    private void BarrierWaitingEnd()
    {
        // The start-up countdown check also ends a past wait of a barrier still locked or already
        // removed; only a wait that was started unlocks.
        if (PlayerPrefsUtil.GetInt(BARRIER_STATUS) != WAITING_BARRIER)
        {
            return;
        }
        SetStatus(UNLOCKED_BARRIER);
        PlayerPrefsUtil.SetInt(BARRIER_STATUS, UNLOCKED_BARRIER);
    }

    private void UpdateWaitingData(IntAndInt obj)
    {
        view.remainingTime.text = TimeUtils.getTime(obj.Data1);
        view.cashText.text = obj.Data2.ToString();

        // Data1 is the remaining time and Data2 the cash price; 3600 of 14400 left gives a fill of
        // 0.25, so the bar shrinks as time runs out.
        float percent = (float)(obj.Data1 * 1d / totalTime);

        view.progressBar.fillAmount = percent;
    }

    private void Addmine(CorridorData msg)
    {
        MoveDown();
    }

    protected override void OnStart()
    {
        view.useCashBtn.onClick.AddListener(UseCashClick);
        view.useCoinBtn.onClick.AddListener(UseCoinClick);
        view.lockedBarrier.onClick.AddListener(RequestUnlockBarrier);
        view.Rewardbtn.onClick.AddListener(ShowRewardVideo);
        view.cashBtn.onClick.AddListener(ReduceTimeByCash);
        view.unLockedBarrier.onClick.AddListener(RemoveBarrier);
    }

    private void RemoveBarrier()
    {
        SetStatus(NOMAL_TYPE);
        PlayerPrefsUtil.SetInt(BARRIER_STATUS, NOMAL_TYPE);
    }

    private void ReduceTimeByCash()
    {
        // Same request message as the locked-barrier click, but with false instead of true.
        messenger.Post<bool>("msg.request.unlock.barrier", false);
    }

    private void ShowRewardVideo()
    {
        // Disabling before the video blocks repeat clicks; ADCallback re-enables the button on
        // success or failure for this placement.
        if (view.Rewardbtn.interactable)
        {
            view.Rewardbtn.interactable = false;
            Singleton<NativeCallers>.GetInstance().ShowRewardVideo(BARRIER);
            // datas.Count + 1 is the barrier's floor number.
            UmengManager.SendEvent("MainPage_AccelerateBlockLevel_Clicked", "numbers", $"{datas.Count + 1}");
        }
    }

    private void ADCallback(string obj)
    {
        if (obj == BARRIER)
        {
            view.Rewardbtn.interactable = true;
        }
    }

    private void RequestUnlockBarrier()
    {
        messenger.Post<bool>("msg.request.unlock.barrier", true);
    }

    private void StartUnlockBarrier(int totalWaitTime)
    {

        totalTime = totalWaitTime;

        SetStatus(WAITING_BARRIER);
        PlayerPrefsUtil.SetInt(BARRIER_STATUS, WAITING_BARRIER);
    }

    private void UseCashClick()
    {
        messenger.Post<bool>("msg.request.mine", false);
    }

    private void UseCoinClick()
    {
        messenger.Post<bool>("msg.request.mine", true);
    }

    private void MoveDown()
    {
        Vector3 v = transform.localPosition;
        // One corridor height per added corridor.
        v.y = v.y - CorridorsFactory.CORRIDORS_HEIGHT;
        transform.localPosition = v;
        // A newly reached barrier floor always starts locked rather than restoring the saved
        // status.
        RecoverBarrierStatus(datas.Count, false);
    }

    private void InitView(IReadOnlyList<CorridorData> datas)
    {
        this.datas = datas;

        Vector3 v = transform.localPosition;
        // Shifts by the full height of all loaded corridors at once.
        v.y = v.y - CorridorsFactory.CORRIDORS_HEIGHT * datas.Count;
        transform.localPosition = v;
        RecoverBarrierStatus(datas.Count, true);
    }

    private void RecoverBarrierStatus(int count, bool isInit)
    {
        // For example, a count of 9 means the next floor is 10, a barrier floor.
        if ((count + 1) % 10 == 0)
        {
            if (!isInit)
            {
                SetStatus(LOCKED_BARRIER);
                PlayerPrefsUtil.SetInt(BARRIER_STATUS, LOCKED_BARRIER);
            }
            else
            {
                // Only at start-up is the saved status trusted, so a wait or unlock in progress
                // survives a restart.
                int type = PlayerPrefsUtil.GetInt(BARRIER_STATUS);

                SetStatus(type);
            }
        }
        else
        {
            // Non-barrier floors are forced to normal and saved, which also posts the
            // barrier-removal message.
            SetStatus(NOMAL_TYPE);
            PlayerPrefsUtil.SetInt(BARRIER_STATUS, NOMAL_TYPE);
        }
    }

    void UpdateNomalView(CorridorBottomData msg)
    {
        view.costCash.text = msg.CostCash.ToString();
        view.costCoins.text = msg.CostCoin.ToString();
        view.costCash.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        view.costCoins.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        // Floor is the model's next floor, so barrier texts refresh only when that floor is a
        // barrier.
        if (msg.Floor % 10 == 0)
        {
            view.unLockTitle.text = "解锁" + msg.Floor + "层";
            view.unLockCoins.text = msg.CostCoin.ToString();
            view.unLockTime.text = TimeUtils.getTime(msg.TotalWaitingTime);
        }
    }

    /// <summary>
    /// Shows exactly one of the four panel groups; an unknown value leaves the panel unchanged.
    /// </summary>
    private void SetStatus(int type)
    {
        switch (type)
        {
            case NOMAL_TYPE:
                view.nomalAddMine.SetActive(true);
                view.lockedBarrier.gameObject.SetActive(false);
                view.waitingBarrier.SetActive(false);
                view.unLockedBarrier.gameObject.SetActive(false);
                // Posted every time the normal state is set, including at start-up on non-barrier
                // floors.
                messenger.Post<int>("msg.remove.barrier", datas.Count + 1);
                break;
            case LOCKED_BARRIER:
                view.nomalAddMine.SetActive(false);
                view.lockedBarrier.gameObject.SetActive(true);
                view.waitingBarrier.SetActive(false);
                view.unLockedBarrier.gameObject.SetActive(false);
                break;
            case WAITING_BARRIER:
                view.nomalAddMine.SetActive(false);
                view.lockedBarrier.gameObject.SetActive(false);
                view.waitingBarrier.SetActive(true);
                view.unLockedBarrier.gameObject.SetActive(false);
                break;
            case UNLOCKED_BARRIER:
                view.nomalAddMine.SetActive(false);
                view.lockedBarrier.gameObject.SetActive(false);
                view.waitingBarrier.SetActive(false);
                view.unLockedBarrier.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
