/*
 * Game-side model for the car. It owns a CarModel and a ManagerModel, passes coin loading,
 * unloading and upgrades to the CarModel, and reports changes through Messenger posts. The manager
 * in slot -2 drives two effects: an upgrade-cost discount held in the discount field, and a speed
 * multiplier passed to the updateAccelerate callback. UpdateManagerData works out the manager
 * state from the clock, posts a status code, and registers a CountDownTimer whose end callback is
 * UpdateManagerData itself. Because of this, the state moves from active to cooling to normal
 * without outside calls.
 */
using System;
using BFF;

public class CarGameModel
{
    /// <summary>
    /// 管理者是否激活
    /// </summary>
    public delegate void IsHavaManager(bool b);

    /// <summary>
    /// 加速
    /// </summary>
    public delegate void UpdateAccelerate(float f);

    /// <summary>
    /// Parameter name for the Umeng skill events sent from UpdateManagerData.
    /// </summary>
    private const string KEY = "skill";
    private Messenger messenger;
    private CarModel carModel;
    private ManagerModel managerModel;

    private UpdateAccelerate updateAccelerate;
    private IsHavaManager isHavaManager;
    /// <summary>
    /// Grades at which an upgrade sends an analytics event. SendEvent scans this list for an exact
    /// match.
    /// </summary>
    private int[] SEND_GRADE = new int[] {10, 50, 100, 200, 300, 400, 500, 600, 700, 800};
    /// <summary>
    /// Multiplier on the upgrade cost, where 1 means full price. Discount(d) sets it to 1 - d.
    /// </summary>
    private float discount = 1;

    public CarGameModel(Messenger messenger, UpdateAccelerate updateAccelerate, IsHavaManager isHavaManager)
    {
        this.updateAccelerate = updateAccelerate;
        this.isHavaManager = isHavaManager;
        this.messenger = messenger;

        managerModel = new ManagerModel();
        carModel = new CarModel();
        // The first car view update is posted here. Manager state is posted only once
        // StartCarMannager or ChangeManager runs.
        messenger.Post("msg.car.view.update", carModel);
    }

    /// <summary>
    /// 刷新车子管理者
    /// </summary>
    public void StartCarMannager()
    {
        ChangeManager();
    }

    /// <summary>
    /// 卸载车子金币
    /// </summary>
    internal BigDecimal UninstallCoins()
    {
        var coins = carModel.CarData.CarLoadCapacity;
        carModel.UninstallCoins();
        return coins;
    }

    /// <summary>
    /// 获取升级车子需要的金币数量
    /// </summary>
    internal BigDecimal GetUpGradeNeedCoins()
    {
        // With reduceCostPercent 0.2, discount is 0.8, so a raw cost of 1000 returns 800.
        return carModel.CarData.UpGradeNeedCoins * discount;
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="isUpgrade">是否升级</param>
    public BigDecimal UpGrade(bool isUpgrade)
    {
        // With false nothing changes and the current yield speed is just returned.
        if (isUpgrade)
        {
            // Upgrade runs first so that the cash award, view update, cost post and analytics
            // check all use the new grade.
            carModel.Upgrade();
            TopTitileGameModel.Instance.AddCash(carModel.UpdateSpeedCash(isUpgrade, carModel.CarData.Grade));
            messenger.Post("msg.car.view.update", carModel);
            messenger.Post("msg.car.upgradle.need.coins", carModel.CarData.UpGradeNeedCoins * discount);
            // The analytics event fires only when the new grade is listed in SEND_GRADE.
            SendEvent(carModel.CarData.Grade);
        }

        return carModel.CarData.YieldSpeed;
    }

    private void SendEvent(int grade)
    {
        for (int i = 0; i < SEND_GRADE.Length; i++)
        {
            if (SEND_GRADE[i] == grade)
            {
                UmengManager.SendEvent("MainPage_StoreLevelUp_Clicked", "numbers", "" + grade);
                break;
            }
        }
    }

    /// <summary>
    /// Divides by capacity and doubles the result: half the capacity gives 1.0 and a full car gives
    /// 2.0.
    /// </summary>
    internal float UpdateShowProgressView(BigDecimal bigDecimal)
    {
        //将视图可见进度转化到模型中
        return (float) (bigDecimal / carModel.CarData.CarCapacity * 2f);
    }

    internal void CarLoadCoins(BigDecimal bigDecimal)
    {
        carModel.LoadCoins(bigDecimal);
    }

    /// <summary>
    /// 获取车子收益速度
    /// </summary>
    internal BigDecimal GetCarYieldSpeed()
    {
        return carModel.CarData.YieldSpeed;
    }

    /// <summary>
    /// 获取车子容量
    /// </summary>
    internal BigDecimal GetCarCapacity()
    {
        return carModel.CarData.CarCapacity;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    internal void SaveModelData()
    {
        // Called directly rather than from a timer, so both event arguments are null.
        carModel.Save(null, null);
    }

    /// <summary>
    /// 改变管理者
    /// </summary>
    public void ChangeManager()
    {
        // -2 is the slot id this class uses in every ManagerModel, timer and message call. The UI
        // change is posted before UpdateManagerData so the new manager goes out before its status.
        messenger.Post("msg.manager.change.ui",
            new IntAndManagerData(-2, managerModel.CurManager(-2)));
        UpdateManagerData();
    }

    public void StartSkill()
    {
        // Once the skill times change, UpdateManagerData re-reads them to apply the new active
        // state, its effects and a timer.
        managerModel.ChangeSkillTime(-2);
        UpdateManagerData();
    }

    private void UpdateManagerData()
    {
        // State follows the clock. Before accelerateEndTime the skill is active; before
        // coolingEndTime it is cooling; after that it is normal. A null manager gives MANAGER_NO.
        IntAndInt tuple;
        ManagerData managerData = managerModel.CurManager(-2);

        if (managerData == null)
        {
            // No manager: both effects reset to neutral, which is speed 1 and full price.
            tuple = new IntAndInt(-2, BaseManagerViewModel.MANAGER_NO);
            ChangeHaveManager(false);
            Accelerate(1f);
            Discount(0f);
        }
        else
        {
            ChangeHaveManager(true);
            if (DateTime.Now < managerData.accelerateEndTime)
            {
                if (managerData.skillType == ManagerData.SKILL_ACCELERATE)
                {
                    tuple = new IntAndInt(-2, BaseManagerViewModel.MANAGER_ACCELERATE_ACTIVE);
                    // Only one effect runs at a time, so the other one is reset to neutral.
                    Discount(0f);
                    Accelerate(managerData.multiplySpeed);
                    UmengManager.SendEvent("MainPage_StoreSMSkill_Clicked", KEY, "accelerate");
                }
                else
                {
                    tuple = new IntAndInt(-2, BaseManagerViewModel.MANAGER_DISCOUNT_ACTIVE);
                    Discount(managerData.reduceCostPercent);
                    Accelerate(1f);
                    UmengManager.SendEvent("MainPage_StoreSMSkill_Clicked", KEY, "discount");
                }

                // Ceiling counts a partial second, so 4.2 seconds left gives a 5-second timer.
                // When it ends, UpdateManagerData runs again and lands in cooling.
                int remainSeconds = (int) Math.Ceiling((managerData.accelerateEndTime - DateTime.Now).TotalSeconds);
                managerModel.AddTimer(-2, new CountDownTimer(-2, remainSeconds,
                    UpdateCountDown, UpdateManagerData));
            }
            else
            {
                // Once the skill time has passed, both effects are neutral whether or not cooling
                // is still running.
                Discount(0f);
                Accelerate(1f);

                if (DateTime.Now < managerData.coolingEndTime)
                {
                    if (managerData.skillType == ManagerData.SKILL_ACCELERATE)
                    {
                        tuple = new IntAndInt(-2, BaseManagerViewModel.MANAGER_ACCELERATE_COOLING);
                    }
                    else
                    {
                        tuple = new IntAndInt(-2, BaseManagerViewModel.MANAGER_DISCOUNT_COOLING);
                    }

                    int remainSeconds = (int) Math.Ceiling((managerData.coolingEndTime - DateTime.Now).TotalSeconds);
                    // When cooling ends, the timer calls UpdateManagerData again, which then picks
                    // a normal state.
                    managerModel.AddTimer(-2, new CountDownTimer(-2, remainSeconds,
                        UpdateCountDown, UpdateManagerData));
                }
                else if (managerData.skillType == ManagerData.SKILL_ACCELERATE)
                {
                    tuple = new IntAndInt(-2, BaseManagerViewModel.MANAGER_ACCELERATE_NORMAL);
                }
                else
                {
                    tuple = new IntAndInt(-2, BaseManagerViewModel.MANAGER_DISCOUNT_NORMAL);
                }
            }
        }

        // Every branch sets tuple, so each call posts exactly one status message.
        messenger.Post("msg.manager.status.change", tuple);
    }

    /// <summary>
    /// Tick callback for the CountDownTimer; it forwards the slot id and the seconds left.
    /// </summary>
    public void UpdateCountDown(int floor, int remainTime)
    {
        messenger.Post("msg.manager.skill.count.down", new IntAndInt(floor, remainTime));
    }


    private void Accelerate(float speed)
    {
        updateAccelerate(speed);
    }

    private void Discount(float d)
    {
        // d is the fraction taken off: 0 gives full price and 0.25 gives discount 0.75. The cost
        // is reposted on every call, even when it has not changed.
        discount = 1 - d;
        messenger.Post("msg.car.upgradle.need.coins", carModel.CarData.UpGradeNeedCoins * discount);
    }

    private void ChangeHaveManager(bool haveManager)
    {
        isHavaManager(haveManager);
    }
}
