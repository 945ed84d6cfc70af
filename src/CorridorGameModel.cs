/*
 * Coordinates the mine corridors: it owns the corridor, bottom, manager and miner models, turns
 * messenger events and UI calls into changes on them, and posts the resulting state back as
 * messages for the views. InitCorridor must run first, because it creates every model the other
 * members use and routes miner payouts into corridor coin stores through AddCoins.
 * UpdateManagerData re-derives each floor's manager state from the skill end times. It sets the
 * corridor's discount and the miners' speed, then schedules a countdown that re-runs it when the
 * current phase ends. The barrier members drive one countdown toward the bottom model's wait end
 * time, which an ad reward or cash can shorten.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public partial class CorridorGameModel : ICorridorGameModel
{
    private BFF.Messenger messenger;
    private CorridorModel corridorModel;
    private ManagerModel managerModel;
    private MinerGameModel minerGameModel;
    private CorridorBottomModel corridorBottomModel;

    private AddCash addCash;
    /// <summary>
    /// Assigned in the constructor, so Instance returns the most recently constructed object, or
    /// null before any exists.
    /// </summary>
    private static CorridorGameModel _instance;

    public static CorridorGameModel Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Returns the corridor model's live list, so callers see later upgrades and added corridors.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<CorridorData> Alldatas()
    {
        return this.corridorModel.Alldatas();
    }

    /// <summary>
    /// The single timer for the barrier wait, kept so that a restart or a cash payment can cancel
    /// it.
    /// </summary>
    private CountDownTimer barrierTimer;

    public CorridorGameModel(BFF.Messenger messenger)
    {
        _instance = this;

        this.messenger = messenger;
        this.SubscribMessage();
    }

    /// <summary>
    /// Must be set before UpgradeMiner runs, since that method invokes the delegate with the cash
    /// an upgrade pays.
    /// </summary>
    public void SetCallback(AddCash addCash)
    {
        this.addCash = addCash;
    }

    /// <summary>
    /// On resume, every floor's manager state is re-derived against the current time, so skill
    /// phases that ended during the pause are caught up.
    /// </summary>
    private void SubscribMessage()
    {
        this.messenger.Subscribe<IntAndInt>("msg.miner.click", this.OnMinerClick);
        this.messenger.Subscribe<string>("msg.ad.success", this.ADSuccessCallback);
        messenger.Subscribe<string>("msg.ad.failure", this.ADFailiureCallback);
        messenger.Subscribe("msg.application.resume", this.OnResume);
    }

    private void OnResume()
    {
        this.InitManagerData();
        BFF.BFFLog.Debug("Unity onResume");
    }

    /// <summary>
    /// Posts the floor's current manager, which may be null, for the UI. It then re-applies that
    /// manager's effects and recomputes total idle yield, since hiring or firing changes which
    /// floors count.
    /// </summary>
    public void ChangeManager(int floor)
    {
        this.messenger.Post("msg.manager.change.ui", new IntAndManagerData(floor, this.managerModel.CurManager(floor)));
        this.UpdateManagerData(floor);
        this.UpdateYieldSpeed();
    }

    public void StartSkill(int floor)
    {
        this.managerModel.ChangeSkillTime(floor);
        this.UpdateManagerData(floor);
    }

    /// <summary>
    /// Posts one status code per floor: 0 when there is no manager, 4 or 3 while an accelerate or
    /// discount skill runs, 6 or 5 while that skill cools down, and 2 or 1 when it is ready again.
    /// </summary>
    private void UpdateManagerData(int floor)
    {
        IntAndInt msg;
        ManagerData managerData = this.managerModel.CurManager(floor);
        if (managerData == null)
        {
            msg = new IntAndInt(floor, 0);
            // The manager flag is cleared before the miners are touched. With no manager, the
            // miners' velocity change only posts speed messages, and running trips stop instead of
            // looping.
            this.ChangeManager(floor, false);
            this.StopWorking(new IntAndFloat(floor, 1));
            this.Discount(new IntAndFloat(floor, 0));
        }
        else
        {
            this.ChangeManager(floor, true);
            // While a skill is active, its own effect is applied and the other effect is reset to
            // neutral.
            if (DateTime.Now < managerData.accelerateEndTime)
            {
                if (managerData.skillType == ManagerData.SKILL_ACCELERATE)
                {
                    msg = new IntAndInt(floor, 4);
                    this.Discount(new IntAndFloat(floor, 0));
                    this.Accelerate(new IntAndFloat(floor, managerData.multiplySpeed));
                    UmengManager.SendEvent("MainPage_MinerSMSkill_Clicked", "skill", "accelerate");
                }
                else
                {
                    msg = new IntAndInt(floor, 3);
                    this.Discount(new IntAndFloat(floor, managerData.reduceCostPercent));
                    this.Accelerate(new IntAndFloat(floor, 1));
                    UmengManager.SendEvent("MainPage_MinerSMSkill_Clicked", "skill", "discount");
                }

                // Rounded up so a fraction still counts: 2.3 s left gives a 3-second countdown.
                // Its finish callback re-runs this method, which then moves the floor on to
                // cooling.
                int remainTime = (int) Math.Ceiling((managerData.accelerateEndTime - DateTime.Now).TotalSeconds);
                this.managerModel.AddTimer(floor,
                    new CountDownTimer(floor, remainTime, this.UpdateCountDown, () =>
                    {
                        this.UpdateManagerData(floor);
                    }));
            }
            else
            {
                this.Discount(new IntAndFloat(floor, 0));
                // Outside the active window the floor runs at normal speed with no discount, and
                // StartWorking starts the miners one second apart.
                this.StartWorking(new IntAndFloat(floor, 1));
                if (DateTime.Now < managerData.coolingEndTime)
                {
                    if (managerData.skillType == ManagerData.SKILL_ACCELERATE)
                    {
                        msg = new IntAndInt(floor, 6);
                    }
                    else
                    {
                        msg = new IntAndInt(floor, 5);
                    }

                    // When cooling ends, the re-run falls through to ready code 2 or 1.
                    int remainTime = (int) Math.Ceiling((managerData.coolingEndTime - DateTime.Now).TotalSeconds);
                    this.managerModel.AddTimer(floor,
                        new CountDownTimer(floor, remainTime, this.UpdateCountDown, () =>
                        {
                            this.UpdateManagerData(floor);
                        }));
                }
                else if (managerData.skillType == ManagerData.SKILL_ACCELERATE)
                {
                    msg = new IntAndInt(floor, 2);
                }
                else
                {
                    msg = new IntAndInt(floor, 1);
                }
            }
        }

        this.messenger.Post("msg.manager.status.change", msg);
    }

    public void UpdateCountDown(int floor, int remainTime)
    {
        this.messenger.Post("msg.manager.skill.count.down", new IntAndInt(floor, remainTime));
    }

    private void Accelerate(IntAndFloat msg)
    {
        // The grade decides how many miners MinerGameModel walks over, through MaxId.
        int grade = corridorModel.Grade(msg.Data1);
        this.minerGameModel.ChangeVelocity(msg.Data1, msg.Data2, grade);
    }

    private void StartWorking(IntAndFloat msg)
    {
        int grade = corridorModel.Grade(msg.Data1);
        this.minerGameModel.StartWorking(msg.Data1, msg.Data2, grade);
    }

    private void StopWorking(IntAndFloat msg)
    {
        int grade = corridorModel.Grade(msg.Data1);
        this.minerGameModel.StopWorking(msg.Data1, msg.Data2, grade);
    }

    /// <summary>
    /// The corridor model recomputes the upgrade cost with the new percent, and the cost label is
    /// refreshed from it; a percent of 0 restores full price.
    /// </summary>
    private void Discount(IntAndFloat msg)
    {
        this.corridorModel.Discount(msg.Data1, msg.Data2);
        this.UpdateCostCoinsView(msg.Data1);
    }

    private void ChangeManager(int floor, bool haveManager)
    {
        this.corridorModel.ChangeManager(floor, haveManager);
    }

    private void OnMinerClick(IntAndInt msg)
    {
        this.minerGameModel.OnMinerClick(msg.Data1, msg.Data2);
    }

    /// <summary>
    /// Must run before any other member. Its order matters: the bottom model is sized from the
    /// loaded corridor count, and MinerGameModel takes the corridor model.
    /// </summary>
    public int InitCorridor()
    {
        this.corridorModel = new CorridorModel();
        this.corridorBottomModel = new CorridorBottomModel(this.corridorModel.CorridorCount);
        this.managerModel = new ManagerModel();
        this.messenger.Post("msg.corridors.init.view", this.corridorModel.Alldatas());
        // Built after the corridor list is posted; its constructor posts an add-miner message for
        // every miner on every loaded corridor.
        this.minerGameModel = new MinerGameModel(this.messenger, this.corridorModel);
        // Routes every finished miner trip to AddCoins, which grows that floor's coin store.
        this.minerGameModel.SetCallback(this.AddCoins);

        this.messenger.Post("msg.corridors.bottom.ui", this.corridorBottomModel.BottomData);
        this.InitManagerData();

        // Resumes a pending barrier wait; it does nothing when none is pending.
        StartBarrierCountDown();
        return this.corridorModel.Alldatas().Count;
    }

    private void InitManagerData()
    {
        // Floors are numbered from 1 up to the corridor count.
        for (int i = 1; i <= this.corridorModel.Alldatas().Count; i++)
        {
            this.ChangeManager(i);
        }
    }

    public void CreateCorridor(bool useCoin)
    {
        var newData = this.corridorModel.AddCorridor();
        this.corridorBottomModel.UpgradeData();

        this.messenger.Post("msg.corridors.add.corridor", newData);
        this.messenger.Post("msg.corridors.bottom.ui", this.corridorBottomModel.BottomData);
        // A new corridor starts with miner 1 only.
        this.minerGameModel.AddMiner(newData.Floor, 1);
        // The new floor's number equals the new corridor count, so this sets up the manager state
        // of the corridor just added.
        this.ChangeManager(this.corridorModel.CorridorCount);
        // The payment kind only selects the analytics event; nothing is charged here.
        if (useCoin)
        {
            UmengManager.SendEvent("MainPage_NewLevel_CoinClicked", "numbers", newData.Floor + "");
        }
        else
        {
            UmengManager.SendEvent("MainPage_NewLevel_CashClicked", "numbers", newData.Floor + "");
        }
    }

    /// <summary>
    /// Called by MinerGameModel at the end of each trip. It adds the floor's per-trip amount to its
    /// store and refreshes the count label.
    /// </summary>
    private void AddCoins(int floor)
    {
        this.corridorModel.AddCoins(floor);
        this.UpdateCoinCountView(floor);
    }
}

/// <summary>
/// 矿道UI更新
/// </summary>
public partial class CorridorGameModel
{
    public void UpgradeMiner(int floor)
    {
        // The corridor grade rises first, so the miner model sees the new grade when deciding
        // whether to add a miner. The cash passed on is 0 unless this upgrade completes a cash
        // band.
        addCash(corridorModel.Upgrade(floor));
        minerGameModel.Upgrade(floor);
        UpdateView(floor);
        this.UpdateYieldSpeed();
    }
    //增加矿道所需要的金币
    public BigDecimal AddCorridorNeedCoins()
    {
        return this.corridorBottomModel.CostCoin;
    }

    public long AddCorridorNeedCash()
    {
        return this.corridorBottomModel.CostCash;
    }

    //升级矿道需要的金币数
    public BigDecimal UpgradeNeedCoins(int floor)
    {
        return this.corridorModel.UpgrageNeedCoin(floor);
    }

    public BigDecimal AddManagerNeedCoins(int floor)
    {
        // The floor argument is not used; the price comes from the manager pool.
        return MineManagerPool.getInstance().EmployManagerCost();
    }
    //询价
    public BigDecimal Inquire(int floor, BigDecimal capacity)
    {
        // Takes the smaller of the carrier's capacity and the floor's store. With a store of 50, a
        // capacity of 80 gives 50 and a capacity of 30 gives 30.
        BigDecimal move;
        if (capacity >= corridorModel.CoinsCount(floor))
        {
            move = new BigDecimal(corridorModel.CoinsCount(floor));
        }
        else
        {
            move = new BigDecimal(capacity);
        }

        return move;
    }

    public void DumpCoins(int floor, BigDecimal moveCoins)
    {
        BFF.BFFLog.Debug("moveCoins:" + moveCoins);
        // The model clamps the store at 0 if more is taken than it holds.
        corridorModel.SubtractCoins(floor, moveCoins);
        this.UpdateCoinCountView(floor);
    }

    /// <summary>
    /// Sums yield speed only over floors whose manager is in use and whose floor lies in
    /// 1..CorridorCount. With 3 corridors, in-use managers on floors 1 and 3 add those two floors'
    /// speeds, while one recorded for floor 5 is skipped.
    /// </summary>
    public void UpdateYieldSpeed()
    {
        BigDecimal yieldSpeed = new BigDecimal((long) 0);
        foreach (ManagerData managerData in MineManagerPool.getInstance().ManagerDatas)
        {
            if (managerData.isUsing)
            {
                if (managerData.floor >= 1 && managerData.floor <= corridorModel.CorridorCount)
                {
                    yieldSpeed += corridorModel.YieldSpeed(managerData.floor);
                }
            }
        }

        TopTitileGameModel.Instance.CaculateCorridorIndleIncome(yieldSpeed);
    }
}

public partial class CorridorGameModel
{
    /// <summary>
    /// Refreshes every per-floor label from the model's recalculated values after an upgrade.
    /// </summary>
    private void UpdateView(int floor)
    {
        this.UpdateGrade(floor);
        this.UpdateCostCoinsView(floor);
        this.UpdateYieldSpeedView(floor);
        this.UpdateCostCoinsView(floor);
        this.UpdateCoinCountView(floor);
        this.UpdateCashProgressPercent(floor);
        this.UpdateAddCashNumber(floor);
    }

    // 升级UI
    private void UpdateGrade(int floor)
    {
        this.messenger.Post("msg.corridors.level.ui", new IntAndInt(floor, corridorModel.Grade(floor)));
    }

    private void UpdateCostCoinsView(int floor)
    {
        this.messenger.Post("msg.corridors.upgrade.cost.ui", new IntAndBigDecimal(floor, corridorModel.UpgrageNeedCoin(floor)));
    }

    private void UpdateYieldSpeedView(int floor)
    {
        this.messenger.Post("msg.corridors.yield.speed.ui", new IntAndBigDecimal(floor, corridorModel.YieldSpeed(floor)));
    }

    private void UpdateCoinCountView(int floor)
    {
        this.messenger.Post("msg.corridors.coins.count.ui", new IntAndBigDecimal(floor, corridorModel.CoinsCount(floor)));
    }

    private void UpdateCashProgressPercent(int floor)
    {
        this.messenger.Post("msg.corridors.cash.progress.ui", new IntAndFloat(floor, corridorModel.ProgressPercent(floor)));
    }

    private void UpdateAddCashNumber(int floor)
    {
        this.messenger.Post("msg.corridors.add.cash.number.ui", new IntAndInt(floor, corridorModel.AddCashNumber(floor)));
    }
}

public partial class CorridorGameModel
{
    // 保存数据
    public void SaveModelData()
    {
        // The nulls fill the sender and event arguments that Save takes as a timer handler; the
        // corridor model's Save does not read them.
        this.corridorModel.Save(null, null);
        this.corridorBottomModel.Save(null, null);
    }
}

public partial class CorridorGameModel
{
    #region 矿道底部

    //刷新费用
    public BigDecimal UnlockBarrierNeedCoins()
    {
        return this.corridorBottomModel.CostCoin;
    }

    public int UnlockBarrierNeedCash()
    {
        // The bottom model recomputes the cash price on each call; the tick handler sends the same
        // value with every tick.
        return this.corridorBottomModel.UpdateWaitingNeedCash();
    }

    public void StartUnlockBarrier()
    {
        // Does nothing unless the bottom corridor is at a barrier.
        if (!this.corridorBottomModel.IsBarrier())
        return;

        this.corridorBottomModel.UpdateWaitEndTime();

        this.StartBarrierCountDown();
    }

    private void OnBarrierFinish(bool UseCash)
    {
        this.messenger.Post("msg.barrier.waiting.end");

        // UseCash only selects which analytics event is sent.
        if (UseCash)
        {
            UmengManager.SendEvent("MainPage_SuperCashBlockLevel_Clicked", "numbers", this.corridorBottomModel.Floor + "");
        }
        else
        {
            UmengManager.SendEvent("MainPage_BlockLevel_Clicked", "numbers", this.corridorBottomModel.Floor + "");
        }
    }

    /// <summary>
    /// The type argument is ignored. The message carries the seconds left first and the current
    /// cash price to skip the wait second.
    /// </summary>
    private void OnBarrierTick(int type, int remainTime)
    {
        IntAndInt msg = new IntAndInt(remainTime, this.corridorBottomModel.UpdateWaitingNeedCash());
        this.messenger.Post("msg.barrier.count.down", msg);
    }

    public void InitWaitTime()
    {
        // Restarts the countdown only while a barrier is pending.
        if (this.corridorBottomModel.IsBarrier())
        {
            this.StartBarrierCountDown();
        }
    }

    public void ReduceWaitingTimeByReward()
    {
        // The shorter end time takes effect by restarting the countdown, which finishes the
        // barrier at once if that time is already past.
        this.corridorBottomModel.ReduceWaitTime();

        this.StartBarrierCountDown();
    }

    public void StartBarrierCountDown()
    {
        if (!this.corridorBottomModel.IsBarrier()) return;

        // Seconds until the stored end time; the value is truncated to whole seconds when the
        // timer is built, so 90.8 gives 90.
        double remainTime = (this.corridorBottomModel.WaitEndTime - DateTime.Now).TotalSeconds;
        // Any running barrier timer is cancelled first, so a restart after an ad reward never
        // leaves two timers posting ticks, nor one that finishes the barrier a second time.
        if (this.barrierTimer != null) this.barrierTimer.Cancel();

        //以防时间结算问题
        if (remainTime <= 0)
        {
            // An end time already past finishes the barrier at once, without posting the
            // waiting-start message.
            this.OnBarrierFinish(false);
            return;
        }

        // The UI receives the total wait here; the ticks then supply the remaining part.
        this.messenger.Post("msg.barrier.waiting.start", this.corridorBottomModel.TotalWaitingTime);
        this.barrierTimer =
            new CountDownTimer(-10, (int) remainTime, this.OnBarrierTick, () => { this.OnBarrierFinish(false); });
    }

    public void ReduceWaitingTimeByCash()
    {
        // Cash ends the wait now: no timer left to tick on, no future end time to resume at start.
        this.corridorBottomModel.BottomData.WaitEndTime = DateTime.Now;
        if (this.barrierTimer != null) this.barrierTimer.Cancel();
        this.OnBarrierFinish(true);
    }

    private void ADSuccessCallback(string msg)
    {
        // Only the "barrier" placement shortens the wait; this handler ignores other tags.
        if (msg == "barrier")
        {
            this.ReduceWaitingTimeByReward();
        }
    }


    private void ADFailiureCallback(string msg)
    {
        // The failure toast is shown for barrier ads only, with a duration of 1.5.
        if (msg == "barrier")
        {
            DialogFactory.Instance.ShowToast("广告展示失败！", 1.5f);
        }
    }

    #endregion

    /// <summary>
    /// Receives the cash paid by an upgrade; the int result of CorridorModel.Upgrade widens to
    /// long.
    /// </summary>
    public delegate void AddCash(long cash);
}
