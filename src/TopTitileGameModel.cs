/*
 * Keeps the coin and super-cash balances and the idle income, and posts each value after it
 * changes. Spending goes through Upgrade or AddMineUpgradeUseCash, which deduct only when the
 * balance covers the cost. Otherwise they show a toast and return false. Idle income is the
 * smallest of the car, elevator and corridor shares divided by IDLE_RADIO. The constructor stores
 * itself in a static field, so Instance is the most recently constructed one.
 */
using BFF;
using UnityEngine;

public class TopTitileGameModel
{
    /** 左上角货币中心 */
    private TopTitleModel model;

    private Messenger messenger;

    private static TopTitileGameModel _instance;

    /// <summary>
    /// Each share starts at 0, and the minimum keeps idle income at 0 until all three are above 0.
    /// </summary>
    private BigDecimal carIndleIncome = 0;

    private BigDecimal elevatorIndleIncome = 0;

    private BigDecimal corridorIndleIncome = 0;

    public TopTitileGameModel(Messenger messenger)
    {
        _instance = this;
        this.messenger = messenger;
        model = new TopTitleModel();

        // Initial values are posted so the view shows balances right after construction.
        UpdateSumCoins();
        UpdateCash();
        UpdateIdleIncome();
    }

    public static TopTitileGameModel Instance
    {
        get
        {
            return _instance;
        }
    }

    public void CaculateCorridorIndleIncome(BigDecimal obj)
    {
        corridorIndleIncome = obj;
        CaculateIndleIncome();
    }
    public void CaculateCarIndleIncome(BigDecimal obj)
    {
        carIndleIncome = obj;
        CaculateIndleIncome();
    }

    public void CaculateElevatorIndleIncome(BigDecimal obj)
    {
        elevatorIndleIncome = obj;
        CaculateIndleIncome();
    }

    private void CaculateIndleIncome() {
        // The smallest share wins: car 30, elevator 50 and corridor 40 give 30 / IDLE_RADIO.
        BigDecimal minIndleIncome = carIndleIncome < elevatorIndleIncome ? carIndleIncome : elevatorIndleIncome;
        minIndleIncome = minIndleIncome < corridorIndleIncome ? minIndleIncome : corridorIndleIncome;
        //离线收益为最低值的1/10
        model.IdleCoins = minIndleIncome / TopTitleModel.IDLE_RADIO;
        UpdateIdleIncome();
    }

    /// <summary>
    /// These wrappers all charge coins through Upgrade; they differ only by name.
    /// </summary>
    public bool AddManager(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool AddCorridorCashUpdate(long needCash)
    {
        return AddMineUpgradeUseCash(needCash);
    }

    public bool AddCorridorUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool CorridorUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool CarUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool ElevatorUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public void AddSumCoins(BigDecimal obj)
    {
        model.AddSumCoins(obj);
        UpdateSumCoins();
        messenger.Post("msg.step.eleven");
    }

    public void AddSumCoinsByTime(int time)
    {
        // Multiplies by IDLE_RADIO again, undoing the division in CaculateIndleIncome, then by
        // time × 60; time 2 gives the rate × 120.
        BigDecimal coins = model.IdleCoins * TopTitleModel.IDLE_RADIO * time * 60;
        model.AddSumCoins(coins);
        UpdateSumCoins();
        messenger.Post("msg.step.eleven");
    }

    public void AddCash(long cash)
    {
        model.AddCash(cash);
        UpdateCash();
    }

    public bool Upgrade(BigDecimal needCoins)
    {
        bool haveCoin = false;
        // An exactly equal balance succeeds and leaves 0; a shortfall changes nothing.
        if (model.Coin >= needCoins)
        {
            model.Coin -= needCoins;
            haveCoin = true;
            UpdateSumCoins();
        }
        else
        {
            haveCoin = false;
            DialogFactory.Instance.ShowToast("金币不足", 1.5f);
        }
        return haveCoin;
    }

    private bool AddMineUpgradeUseCash(long cash)
    {
        bool haveCash = false;
        // Same rule as Upgrade, applied to the super-cash balance.
        if (model.SuperCash >= cash)
        {
            model.SuperCash -= cash;
            haveCash = true;
            UpdateCash();
        }
        else
        {
            haveCash = false;
            DialogFactory.Instance.ShowToast("现金不足", 1.5f);
        }
        return haveCash;
    }

    private void UpdateSumCoins()
    {
        messenger.Post("msg.top.coin.view.update", model.Coin);
    }

    private void UpdateCash()
    {
        messenger.Post("msg.top.supercoin.view.update", model.SuperCash);
    }

    private void UpdateIdleIncome()
    {
        messenger.Post("msg.top.idleincome.view.update", model.IdleCoins);
    }

    internal void SaveModelData()
    {
        model.save(null, null);
    }

    public TopTitleData getData()
    {
        return model.Getdata();
    }
}
