/*
 * Keeps the elevator's state and turns calls from GameModel into ElevatorModel changes and
 * messenger posts for the view. One trip step runs UpdateMoveView, then UpdateShowProgressView,
 * then CollectCoinEnd or UninstallCoin, so the amount stored in collectCoins by the progress step
 * is what the collect step adds to the load. UpdateManagerData reads the current manager from
 * ManagerModel and works out the skill state from the clock. It feeds the speed factor back
 * through the updateAccelerate delegate and sets the discount used for every upgrade cost. When a
 * skill is running or cooling, it arms a countdown timer that is handed UpdateManagerData, so the
 * state is checked again later.
 */
using BFF;
using System;
using UnityEngine;
using UniRx.Async;

public class ElevatorGameModel
{
    /// <summary>
    /// Invoked on every manager refresh with whether a manager is now assigned; GameModel passes
    /// ElevatorHavaManager.
    /// </summary>
    public delegate void IsHavaManager(bool b);

    /// <summary>
    /// Invoked with the elevator speed factor, which is 1 whenever no accelerate skill is active.
    /// </summary>
    public delegate void UpdateAccelerate(float f);

    /// <summary>
    /// Parameter name used for the skill events sent from UpdateManagerData.
    /// </summary>
    private const string KEY = "skill";
    private ElevatorLocationAndTime elevatorLocationAndTime;
    private Messenger messenger;
    private ElevatorModel elevatorModel;
    /// <summary>
    /// Amount given to the last UpdateShowProgressView call; CollectCoinEnd adds this value, so the
    /// two must be called in that order.
    /// </summary>
    private BigDecimal collectCoins;
    private ManagerModel managerModel;
    private UpdateAccelerate updateAccelerate;
    private IsHavaManager isHavaManager;
    /// <summary>
    /// Multiplier on upgrade costs, set by Discount to 1 minus the skill's reduceCostPercent; for
    /// example 0.2 gives 0.8, so a cost of 1000 is shown and charged as 800.
    /// </summary>
    private float discount = 1;
    /// <summary>
    /// Grades that send a level-up event; grades not listed send nothing.
    /// </summary>
    private int[] SEND_GRADE = { 10, 50, 100, 200, 300, 400, 500, 600, 700, 800 };

    public ElevatorGameModel(Messenger messenger, UpdateAccelerate updateAccelerate, IsHavaManager isHavaManager)
    {
        elevatorModel = new ElevatorModel();
        this.updateAccelerate = updateAccelerate;
        this.isHavaManager = isHavaManager;
        this.messenger = messenger;
        managerModel = new ManagerModel();
        elevatorLocationAndTime = new ElevatorLocationAndTime();
        // Posted once at construction so the view has elevator data before the first move or
        // upgrade.
        messenger.Post("msg.elevator.view.update", elevatorModel);
    }

    public void StartElevatorManager()
    {
        // Must run after the object is assigned by its owner, because ChangeManager invokes
        // isHavaManager and GameModel's handler reads its elevatorGameModel field.
        ChangeManager();
    }

    public BigDecimal GetUpGradeNeedCoins()
    {
        return elevatorModel.ElevatorData.UpGradeNeedCoins * discount;
    }

    public BigDecimal AddCorridor(int corridorCount)
    {
        // Yield is recomputed from capacity and the new corridor count, posted, and returned so
        // the caller can refresh idle income.
        elevatorModel.ElevatorData.YieldSpeed = elevatorModel.GetLiftEarningsSpeed(elevatorModel.ElevatorData.ElevatorCapacity, corridorCount);
        messenger.Post("msg.elevator.yieldspeed.update", elevatorModel.ElevatorData.YieldSpeed);
        return elevatorModel.ElevatorData.YieldSpeed;
    }

    /// <summary>
    /// isUpgrade is the result of the coin payment; when it is false nothing changes and the
    /// current yield speed is still returned.
    /// </summary>
    public BigDecimal UpGrade(bool isUpgrade, int corridorCount)
    {
        if (isUpgrade)
        {
            elevatorModel.upGrade(corridorCount);
            // Reads the static TopTitileGameModel.Instance, so a TopTitileGameModel must already
            // have been constructed.
            TopTitileGameModel.Instance.AddCash(elevatorModel.UpdateSpeedCash(isUpgrade, elevatorModel.ElevatorData.Grade));
            messenger.Post("msg.elevator.view.update", elevatorModel);
            // The next grade's cost is posted with the current discount applied, matching what
            // GetUpGradeNeedCoins returns.
            messenger.Post("msg.elevator.upgradle.need.coins", elevatorModel.ElevatorData.UpGradeNeedCoins * discount);
            SendEvent(elevatorModel.ElevatorData.Grade);
        }
        return elevatorModel.ElevatorData.YieldSpeed;
    }

    private void SendEvent(int grade)
    {
        // Scans the milestone list and returns on the first match, so one upgrade sends at most
        // one event; grade 50 sends one, grade 51 sends none.
        for (int i = 0; i < SEND_GRADE.Length; i++)
        {
            if (SEND_GRADE[i] == grade)
            {
                UmengManager.SendEvent("MainPage_ElevatorLevelUp_Clicked", "numbers", "" + grade);
                return;
            }
        }
    }

    internal void UpdateMoveView(float end, float moveTime)
    {
        // The same ElevatorLocationAndTime instance is reused and posted on every move.
        elevatorLocationAndTime.ElecatorLocation = end;
        elevatorLocationAndTime.ElecatorMoveTime = moveTime;
        messenger.Post("msg.elevator.move.locationAndTime", elevatorLocationAndTime);
    }

    internal BigDecimal ElevatorRemainingSpace()
    {

        return elevatorModel.ElevatorData.ElevatorCapacity - elevatorModel.ElevatorData.ElevatorLoadCapacity;
    }

    internal BigDecimal GetElevatorYieldSpeed()
    {
        return elevatorModel.ElevatorData.YieldSpeed;
    }

    /// <summary>
    /// Load time is coins / capacity × LOAD_TOTAL_TIME / accelerate; with capacity 100, 50 coins
    /// and speed 2 it is 0.5 × LOAD_TOTAL_TIME / 2, a quarter of a full load at normal speed.
    /// </summary>
    internal float UpdateShowProgressView(BigDecimal bigDecimal, float elevatorAccelerate)
    {
        // Stored on both collect and unload steps, but only CollectCoinEnd reads it.
        collectCoins = bigDecimal;
        float time = (float)(bigDecimal / elevatorModel.ElevatorData.ElevatorCapacity * ElevatorModel.LOAD_TOTAL_TIME / elevatorAccelerate);
        messenger.Post("msg.elevator.progress.load.time", time);
        return time;
    }

    /// <summary>
    /// True while there is still free space, which is what lets the elevator go on to the next
    /// shaft.
    /// </summary>
    internal bool HasFreeSpace()
    {
        return elevatorModel.ElevatorData.ElevatorCapacity > elevatorModel.ElevatorData.ElevatorLoadCapacity;
    }

    internal BigDecimal NeedUninstallElevatorCoins()
    {
        // An unload always takes the whole current load.
        return elevatorModel.ElevatorData.ElevatorLoadCapacity;
    }

    internal BigDecimal UninstallCoin()
    {
        // Read before reduceElevatorCoin so the returned value is the load before the unload.
        BigDecimal coins = elevatorModel.ElevatorData.ElevatorLoadCapacity;
        elevatorModel.reduceElevatorCoin();
        return coins;
    }

    internal BigDecimal CollectCoinEnd()
    {
        elevatorModel.addElevatorCoin(collectCoins);
        return collectCoins;
    }

    internal BigDecimal ElevatorLoadState()
    {
        // Load fraction posted for the view, from 0 when empty to 1 at capacity.
        return elevatorModel.ElevatorData.ElevatorLoadCapacity / elevatorModel.ElevatorData.ElevatorCapacity;
    }

    internal void SaveModelData()
    {
        elevatorModel.Save(null, null);
    }

    public void ChangeManager()
    {
        // Index -1 is the elevator's slot, matching GameModel.TYPE_ELEVATOR; the posted manager
        // data may be null when none is hired.
        messenger.Post("msg.manager.change.ui", new IntAndManagerData(-1, managerModel.CurManager(-1)));
        UpdateManagerData();
    }

    public void StartSkill()
    {
        managerModel.ChangeSkillTime(-1);
        UpdateManagerData();
    }

    /// <summary>
    /// Chooses one of four states: no manager, skill active, cooling, or standby. Each state sets
    /// speed and discount, and the chosen status is posted once at the end.
    /// </summary>
    private void UpdateManagerData()
    {
        IntAndInt intAndInt;
        ManagerData data = managerModel.CurManager(-1);
        if (data == null)
        {
            // 空缺
            intAndInt = new IntAndInt(-1, BaseManagerViewModel.MANAGER_NO);
            ChangeHaveManager(false);
            Accelerate(1);
            Discount(0);
        }
        else
        {
            // The delegate runs before Accelerate below, so a receiver that starts a move here
            // still sees the previous speed factor.
            ChangeHaveManager(true);
            // 已雇佣
            if (DateTime.Now < data.accelerateEndTime)
            {
                // 技能中
                if (data.skillType == ManagerData.SKILL_ACCELERATE)
                {
                    intAndInt = new IntAndInt(-1, BaseManagerViewModel.MANAGER_ACCELERATE_ACTIVE);
                    Discount(0);
                    Accelerate(data.multiplySpeed);
                    // Sent on every refresh that finds the skill still running, not only when it
                    // starts.
                    UmengManager.SendEvent("MainPage_ElevatorSMSkill_Clicked", KEY, "accelerate");
                }
                else
                {
                    intAndInt = new IntAndInt(-1, BaseManagerViewModel.MANAGER_DISCOUNT_ACTIVE);
                    Discount(data.reduceCostPercent);
                    Accelerate(1);
                    UmengManager.SendEvent("MainPage_ElevatorSMSkill_Clicked", KEY, "discount");
                }
                // Remaining seconds are rounded up, so 4.2 s left becomes a 5 s countdown;
                // UpdateManagerData is given to the timer so the state is checked again against
                // the clock.
                int remainTime = (int)Math.Ceiling((data.accelerateEndTime - DateTime.Now).TotalSeconds);
                managerModel.AddTimer(-1, new CountDownTimer(-1, remainTime, UpdateCountDown, UpdateManagerData));
            }
            else
            {
                // 技能未启动
                Discount(0);
                Accelerate(1);
                if (DateTime.Now < data.coolingEndTime)
                {
                    // 冷却中
                    if (data.skillType == ManagerData.SKILL_ACCELERATE)
                    {
                        intAndInt = new IntAndInt(-1, BaseManagerViewModel.MANAGER_ACCELERATE_COOLING);
                    }
                    else
                    {
                        intAndInt = new IntAndInt(-1, BaseManagerViewModel.MANAGER_DISCOUNT_COOLING);
                    }
                    // Same countdown as the active branch, but measured to the end of cooling.
                    int remainTime = (int)Math.Ceiling((data.coolingEndTime - DateTime.Now).TotalSeconds);
                    managerModel.AddTimer(-1, new CountDownTimer(-1, remainTime, UpdateCountDown, UpdateManagerData));
                }
                else
                {
                    // 待命
                    if (data.skillType == ManagerData.SKILL_ACCELERATE)
                    {
                        intAndInt = new IntAndInt(-1, BaseManagerViewModel.MANAGER_ACCELERATE_NORMAL);
                    }
                    else
                    {
                        intAndInt = new IntAndInt(-1, BaseManagerViewModel.MANAGER_DISCOUNT_NORMAL);
                    }
                }
            }
        }
        messenger.Post("msg.manager.status.change", intAndInt);
    }


    public void UpdateCountDown(int floor, int remainTime)
    {
        // Forwards timer ticks to the view with the slot index and the seconds left.
        messenger.Post("msg.manager.skill.count.down", new IntAndInt(floor, remainTime));
    }

    private void Accelerate(float speed)
    {
        updateAccelerate(speed);
    }

    private void Discount(float d)
    {
        // The argument is the reduction, not the multiplier: 0 gives full price and 0.25 gives
        // 75%. The new cost is posted right away.
        discount = 1 - d;
        messenger.Post("msg.elevator.upgradle.need.coins", elevatorModel.ElevatorData.UpGradeNeedCoins * discount);
    }
    private void ChangeHaveManager(bool haveManager)
    {
        isHavaManager(haveManager);
    }
}
