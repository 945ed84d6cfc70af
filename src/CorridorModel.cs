/*
 * Keeps the per-floor corridor records, which are loaded from XML at construction and saved
 * periodically. From each floor's number, grade and discount it derives the upgrade cost, yield
 * speed, per-trip coins and cash-band progress. Floor n is stored at datas[n - 1]. After any
 * change to grade or discount, CalculateData must run so the stored cost and yield fields stay
 * current, and UpdateSpeedCash keeps the cash bar and payout in step with the grade. Coins enter
 * through AddCoins and leave through SubtractCoins, which keeps a store from going below 0.
 */
using System;
using System.Collections.Generic;
using System.Timers;

public partial class CorridorModel
{
    private static float MINE_COST_B = 0.15f; //后期矿道升级花费快慢程度
    /// <summary>
    /// e^0.15 ≈ 1.162, so each grade raises the upgrade cost by about 16%.
    /// </summary>
    private static BigDecimal MINE_COST_RADIX = Math.Pow(Math.E, MINE_COST_B);

    /// <summary>
    /// e^0.09 ≈ 1.094, so each grade raises yield speed by about 9.4%, up to grade 25.
    /// </summary>
    private static BigDecimal MINE_EARNINGS_RADIX = Math.Pow(Math.E, 0.09);
    

    private List<CorridorData> datas;

    /// <summary>
    /// Number of the last floor. It equals datas.Count after loading and is pre-incremented to
    /// number each new corridor.
    /// </summary>
    private int curFloor;
    
    public const int MINE_TIME = 10;   //一次挖矿时间（秒）

    public CorridorModel()
    {
        this.InitData();
    }

    public void ChangeManager(int floor, bool haveManager)
    {
        int index = floor - 1;
        // An out-of-range floor is ignored here, whereas the other accessors index the list
        // directly.
        if (index >= 0 && index < this.datas.Count)
        {
            this.datas[index].HaveManager = haveManager;
        }
    }

    public CorridorData AddCorridor()
    {
        datas?.Add(new CorridorData(++curFloor));
        // With isUpgrade false, this sets the new floor's cash band and bar without paying any
        // cash.
        UpdateSpeedCash(false, curFloor);
        return this.CalculateData(curFloor);
    }

    public void AddCoins(int floor)
    {
        int index = floor - 1;
        this.datas[index].CoinCount += this.datas[index].OnceAddCoins;
    }

    /// <summary>
    /// Returns the cash paid when this grade completes a cash band, otherwise 0.
    /// </summary>
    public int Upgrade(int floor)
    {
        int index = floor - 1;
        this.datas[index].Grade++;
        this.CalculateData(floor);
        return UpdateSpeedCash(true, floor);
    }

    public void Discount(int floor, float discount)
    {
        int index = floor - 1;
        // A fraction taken off the upgrade cost; 0.2 makes CalculateData charge 80% of the base.
        this.datas[index].ReducePercent = discount;
        this.CalculateData(floor);
    }

    public void SubtractCoins(int floor, BigDecimal coins)
    {
        this.datas[floor - 1].CoinCount -= coins;
        if (this.datas[floor - 1].CoinCount < 0)
        {
            this.datas[floor - 1].CoinCount = 0;
        }
    }

    /// <summary>
    /// Recomputes the derived fields and returns the live record, which AddCorridor hands on to the
    /// UI.
    /// </summary>
    private CorridorData CalculateData(int floor)
    {
        int index = floor - 1;
        this.datas[index].CostUpdateCoins = this.CalculateUpgradeCost(floor, this.datas[index].Grade) * (1f - this.datas[index].ReducePercent);
        this.datas[index].YieldSpeed = this.CalculateYieldSpeed(floor, this.datas[index].Grade);
        this.datas[index].OnceAddCoins = CalculateYieldOnce(floor, this.datas[index].Grade);
        return this.datas[index];
    }

    public int CorridorCount
    {
        get
        {
            if (datas != null)
            {
                return datas.Count;
            }
            return 0;
        }
    }
}

/// <summary>
/// 数据操作
/// </summary>
public partial class CorridorModel
{
    private void InitData()
    {
        this.datas = XmlOperationUtil.GetInstance().LoadXML(typeof(List<CorridorData>)) as List<CorridorData>; 
   
        // A null result means there is no saved list, so the game starts with no corridors.
        if(this.datas == null)
        {
            this.curFloor = 0;
            this.datas = new List<CorridorData>();
        }
        else
        {
            this.curFloor = this.datas.Count;
        }
        // Registered only after datas is assigned; Save is passed to ThreadSaveData.loop with
        // 5000.
        ThreadSaveData.loop(Save, 5000);
    }
    
    public void Save(object obj,  ElapsedEventArgs a)
    {
        XmlOperationUtil.GetInstance().SaveData(this.datas,typeof(List<CorridorData>));
    }

    //升级所需金币
    public BigDecimal UpgrageNeedCoin(int floor)
    {
        return this.datas[floor - 1].CostUpdateCoins;
    }

    //是否雇佣了矿工
    public bool HaveManager(int floor)
    {
        return this.datas[floor - 1].HaveManager;
    }

    //是否正在加速
    public bool IsAccelerating(int floor)
    {
        ManagerData managerData = MineManagerPool.getInstance().FindCurManager(floor);
        if (managerData != null && managerData.skillType == ManagerData.SKILL_ACCELERATE && managerData.accelerateEndTime > DateTime.Now)
        {
            return true;
        }
        return false;
    }
    
    //产出速度
    public BigDecimal YieldSpeed(int floor)
    {
        return this.datas[floor - 1].YieldSpeed;
    }

    //当前储藏量
    public BigDecimal CoinsCount(int floor)
    {
        return this.datas[floor - 1].CoinCount;
    }

    //当前等级
    public int Grade(int floor)
    {
        return datas[floor - 1].Grade;
    }

    public float ProgressPercent(int floor)
    {
        return datas[floor - 1].CashPercent;
    }

    public int AddCashNumber(int floor)
    {
        return this.datas[floor - 1].AddCashNumber;
    }

    /// <summary>
    /// The base is 10 for floor 1, 8000 for floor 2, 240000 for floor 3, and 240000 × 20^(floor -
    /// 3) above that, e.g. 4800000 for floor 4. The cost is the base times 1.162^grade, so floor 1
    /// at grade 10 costs about 10 × 4.48 = 44.8.
    /// </summary>
    private BigDecimal CalculateUpgradeCost(int floor, int grade)
    {
        BigDecimal times = MINE_TIME;
        if (floor == 2)
        {
            times = CorridorModel.MINE_TIME * 800;
        }else if (floor == 3)
        {
            times = CorridorModel.MINE_TIME * 800 * 30;
        }else if (floor > 3)
        {
            times = CorridorModel.MINE_TIME * 800 * 30 * BigDecimal.Pow(20, floor - 3);
        }

        return BigDecimal.Pow(MINE_COST_RADIX, grade) * times;
    }
    
    
    /// <summary>
    /// The base speed is 3.2 for floor 1, 160 for floor 2, and 160 × 10^(floor - 2) above that. It
    /// is scaled by e^(0.09 × grade), or by e^(0.08 × grade) once the grade passes 25; the smaller
    /// base then applies to the whole exponent. For example, floor 2 at grade 10 gives 160 × 2.46 ≈
    /// 393.
    /// </summary>
    private BigDecimal CalculateYieldSpeed(int floor, int grade)
    {
        BigDecimal times = 3.2;
        float commonBase = 0.09f;
        BigDecimal yieldSpeedRadix = MINE_EARNINGS_RADIX; 

        if (floor == 2)
        {
            times = CorridorModel.MINE_TIME*16.0;
        }else if (floor > 2)
        {
            times = CorridorModel.MINE_TIME*16.0 * BigDecimal.Pow(CorridorModel.MINE_TIME, floor - 2);
        }

        if (grade > 25)
        {
            commonBase = 0.08f;
            yieldSpeedRadix = Math.Pow(Math.E, commonBase);
        }
        
        return BigDecimal.Pow(yieldSpeedRadix, grade) * times;
    }

    private BigDecimal CalculateYieldOnce(int floor, int grade)
    {
        // Coins per trip equal the speed times MINE_TIME, which is 10.
        return this.CalculateYieldSpeed(floor, grade) * MINE_TIME;
    }

   
    /// <summary>
    /// Maps the grade to a cash band, sets the floor's cash number for that band and leaves bar
    /// progress and payout to getNeedAddCash. Bands end at grades 10, 40, 80, 150, 300, 500 and
    /// 800; above 800 nothing is updated and 0 is returned.
    /// </summary>
    private int UpdateSpeedCash(bool isUpgrade, int floor)
    {
        int addCash = 0;
        int curGrade = datas[floor - 1].Grade;
        if (curGrade <= 10)
        {
            datas[floor - 1].AddCashNumber = 2;
            addCash = getNeedAddCash(isUpgrade, floor, 4, 0, 10);
        }
        else if (curGrade <= 40)
        {
            datas[floor - 1].AddCashNumber = 4;
            addCash = getNeedAddCash(isUpgrade, floor, 4, 10, 40);
        }
        else if (curGrade <= 80)
        {
            datas[floor - 1].AddCashNumber = 4;
            addCash = getNeedAddCash(isUpgrade, floor, 10, 40, 80);
        }
        else if (curGrade <= 150)
        {
            datas[floor - 1].AddCashNumber = 10;
            addCash = getNeedAddCash(isUpgrade, floor, 10, 80, 150);
        }
        else if (curGrade <= 300)
        {
            datas[floor - 1].AddCashNumber = 10;
            addCash = getNeedAddCash(isUpgrade, floor, 10, 150, 300);
        }
        else if (curGrade <= 500)
        {
            datas[floor - 1].AddCashNumber = 10;
            addCash = getNeedAddCash(isUpgrade, floor, 20, 300, 500);
        }
        else if (curGrade <= 800)
        {
            datas[floor - 1].AddCashNumber = 20;
            addCash = getNeedAddCash(isUpgrade, floor, 20, 500, 800);
        }

        return addCash;
    }
    
    /// <summary>
    /// For grade 25 in the 10..40 band, the bar becomes (25 - 10) / 30 = 0.5 and 0 is returned. An
    /// upgrade to grade 10 pays 2 and loads the next band's 4.
    /// </summary>
    private int getNeedAddCash(bool isUpgrade, int floor, int nextCash, int start, int end)
    {
        int curGrade = datas[floor - 1].Grade;
        int needCash = datas[floor - 1].AddCashNumber;
        // Reaching the end of a band pays the band's cash, only on an upgrade, and then loads the
        // next band's amount with its bar reset to 0.
        if (curGrade == end)
        {
            datas[floor - 1].AddCashNumber = nextCash;
            datas[floor - 1].CashPercent = 0;
            if(isUpgrade) return needCash;
            return 0;
        }
        datas[floor - 1].CashPercent = (curGrade - start) * 1.0f / (end - start);
        return 0;
    }

    /// <summary>
    /// Returns the live list behind a read-only interface, so holders see later changes.
    /// </summary>
    public IReadOnlyList<CorridorData> Alldatas()
    {
        return this.datas;
    }
}
