/*
 * View model for the top bar. It subscribes to coin, cash and idle-income messages, updates a
 * TopTitleModel, and writes the totals into TopTitleView's text fields. Idle income is the
 * smallest of the car, elevator and corridor rates, divided by TopTitleModel.IDLE_RADIO. The
 * handlers use view and model, which are only assigned in OnStart.
 */
using UniRx.Async;
using UnityEngine;


//该类继承自AbstractViewModel
public class TopTileViewModel : AbstractViewModel
{
    private TopTitleView view;//view组件
    private TopTitleModel model;//model组件
    /// <summary>
    /// Latest rate from each stage. All three start at 0, so with non-negative rates the idle
    /// income stays 0 until all three have reported.
    /// </summary>
    private BigDecimal carIndleIncome = 0;
    private BigDecimal elevatorIndleIncome = 0;
    private BigDecimal corridorIndleIncome = 0;

    /// <summary>
    /// 初始化方法
    /// </summary>
    protected override void Setup()
    {
        //通过BFF框架分发的消息循环，去跑
        messenger.Subscribe<BigDecimal>("msg.coincenter.coin.add", AddSumCoins);
        messenger.Subscribe<long>("msg.coincenter.cash.add", AddCash);
        messenger.Subscribe<BigDecimal>("msg.coincenter.request.add.manager.needcoins", AddManager);
        messenger.Subscribe<BigDecimal>("msg.coincenter.accept.car.idleincome", CaculateCarIndleIncome);
        messenger.Subscribe<BigDecimal>("msg.coincenter.accept.elevator.idleincome",
            CaculateElevatorIndleIncome);
        messenger.Subscribe<BigDecimal>("msg.coincenter.accept.corridor.idleincome",
            CaculateCorridorIndleIncome);
    }

    private void CaculateCorridorIndleIncome(BigDecimal obj)
    {
        corridorIndleIncome = obj;
        CaculateIndleIncome();
    }

    private void CaculateCarIndleIncome(BigDecimal obj)
    {
        carIndleIncome = obj;
        CaculateIndleIncome();
    }

    private void CaculateElevatorIndleIncome(BigDecimal obj)
    {
        elevatorIndleIncome = obj;
        CaculateIndleIncome();
    }

    private void CaculateIndleIncome()
    {
        // The slowest stage sets the idle rate. For example, car 50, elevator 30 and corridor 40
        // give 30, which is shown as 3/秒.
        var indleIncome = carIndleIncome < elevatorIndleIncome ? carIndleIncome : elevatorIndleIncome;
        indleIncome = indleIncome < corridorIndleIncome ? indleIncome : corridorIndleIncome;
        model.IdleCoins = indleIncome / TopTitleModel.IDLE_RADIO;
        view.idleCoins.text = model.IdleCoins.ToString() + "/秒";
    }

    protected override void OnStart()
    {
        view = gameObject.GetComponent<TopTitleView>();//实例化view组件
        model = new TopTitleModel();//实例化model组件
        InitView();
        view.setting.onClick.AddListener(Setting);
    }

    private void Setting()
    {
        DialogFactory.Instance.ShowDialog("SETTING_DIALOG");
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    private void InitView()
    {
        // Unlike CaculateIndleIncome, this first idle text has no "/秒" suffix.
        view.idleCoins.text = model.IdleCoins.ToString();
        view.coin.text = model.Coin.ToString();
        view.cash.text = model.SuperCash.ToString();
    }

    private void AddManager(BigDecimal needCoins)
    {
    }

    /// <summary>
    /// 增加金币总数
    /// </summary>
    private void AddSumCoins(BigDecimal obj)
    {
        model.AddSumCoins(obj);
        //刷新视图
        view.coin.text = model.Coin.ToString();
    }

    /// <summary>
    /// 增加钻石收入
    /// </summary>
    private void AddCash(long cash)
    {
        model.AddCash(cash);
        //刷新视图
        view.cash.text = model.SuperCash.ToString();
    }
}
