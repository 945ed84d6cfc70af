/*
 * Drives one manager's animator and skill widgets from messenger messages, acting only on those
 * whose first value matches the type given by SetType. Manager changes update the inherited stand
 * pose. Status messages then pick the animator state and choose whether the skill button or the
 * countdown is shown, with which sprite. Clicking the manager opens the manager dialog, posts a
 * guide message while the novice guide is unfinished, and logs an analytics event by type;
 * clicking the skill button posts a skill request.
 */
using System;
using System.Collections.Generic;
using BFF;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//经理的通用控制器
public class ManagerViewModel : BaseManagerViewModel
{
    private Animator animator;
    private ManagerView view;
    private int type;
    /// <summary>
    /// Handles returned by Subscribe in Setup, disposed together in OnDestroy.
    /// </summary>
    private List<IDisposable> subscribeLists = new List<IDisposable>();

    protected override void Setup()
    {
        view = gameObject.GetComponent<ManagerView>();
        animator = gameObject.GetComponent<Animator>();
        subscribeLists.Add(messenger.Subscribe<IntAndManagerData>("msg.manager.change.ui", ChangeManager));
        subscribeLists.Add(messenger.Subscribe<IntAndInt>("msg.manager.status.change", ChangeManagerStatus));
        subscribeLists.Add(messenger.Subscribe<IntAndInt>("msg.manager.skill.count.down", OnTick));
    }

    private void OnDestroy()
    {
        for (int i = 0; i < subscribeLists.Count; i++)
        {
            subscribeLists[i].Dispose();
        }
    }

    protected override void OnStart()
    {
        //经理btn
        gameObject.GetComponent<Button>().onClick.AddListener(ShowDialog);
        //技能btn
        view.skillBtn.onClick.AddListener(StartSkill);
    }

    private void StartSkill()
    {
        messenger.Post("msg.manager.skill.click",type);
    }

    private void ShowDialog()
    {
        //点击弹出dialog
        bool isCompleteNovice = PlayerPrefsUtil.GetBool("msg.game.novice.complete");
        if (!isCompleteNovice)
        {
            messenger.Post("msg.guid.add.manager",type);
        }

        DialogFactory.Instance.ShowDialog("MANAGER_DIALOG", type);
        //点击manager商店事件上传
        SendEvent(type);
    }

    /// <summary>
    /// Mine managers carry a floor number as their type, so every value other than the car and
    /// elevator constants logs the miner event.
    /// </summary>
    private void SendEvent(int type)
    {
        switch (type)
        {
            case ManagerModel.MANAGER_TYPE_CAR:
                UmengManager.SendEvent("MainPage_StoreSuperManager_Show");
                break;
            case ManagerModel.MANAGER_TYPE_ELEVATOR:
                UmengManager.SendEvent("MainPage_ElevatorSuperManager_Show");
                break;
            default:
                UmengManager.SendEvent("MainPage_MinerSuperManager_Show");
                break;
        }
    }

    private void ChangeManager(IntAndManagerData msg)
    {
        if (msg.Data1 == type)
        {
            ChangeAnimatorStatus(msg.Data2);
        }
    }

    private void ChangeManagerStatus(IntAndInt msg)
    {
        if (type != msg.Data1) return;
        // The cases lay out the sprite table: 0 to 2 are accelerate ready, active and cooling, and
        // 3 to 5 are the same for discount. Active states raise the pose by step, and unmatched
        // values change nothing.
        switch (msg.Data2)
        {
            // No manager: empty pose, with both the skill button and the countdown hidden.
            case MANAGER_NO:
                SetStatus(STATUS_EMPLY);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(false);
                break;
            case MANAGER_DISCOUNT_NORMAL:
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(true);
                view.countDownContent.SetActive(false);
                view.skillBtn.image.sprite = view.sprites[3];
                break;
            case MANAGER_ACCELERATE_NORMAL:
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(true);
                view.countDownContent.SetActive(false);
                view.skillBtn.image.sprite = view.sprites[0];
                break;
            case MANAGER_DISCOUNT_ACTIVE:
                SetStatus(curOriginalStand + step);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[4];
                break;
            case MANAGER_ACCELERATE_ACTIVE:
                SetStatus(curOriginalStand + step);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[1];
                break;
            case MANAGER_DISCOUNT_COOLING:
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[5];
                break;
            case MANAGER_ACCELERATE_COOLING:
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[2];
                break;
        }
    }

    private void ChangeAnimatorStatus(ManagerData data)
    {
        // With no manager, the stand pose falls back to empty without touching the animator; the
        // next status message applies it.
        if (data == null)
        {
            curOriginalStand = STATUS_EMPLY;
            return;
        }

        //data为经理的状态（状态机）
        getManagerStatus(data.imageId);
    }

    private void SetStatus(int status)
    {
        animator.SetInteger(MANAGER_ANIMATOR_SIGN, status);
    }

    private void OnTick(IntAndInt msg)
    {
        if (msg.Data1 == type)
        {
            // Data2 is formatted by TimeUtils.getTime, then the label is refitted to its new
            // width.
            view.countDownText.text = TimeUtils.getTime(msg.Data2);
            view.countDownText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }

    public void SetType(int type)
    {
        // Until this is called, type is 0, so messages tagged 0 would match.
        this.type = type;
    }
}
