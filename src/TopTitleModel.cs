/*
 * Wraps TopTitleData for the top bar. The constructor loads it through XmlOperationUtil or creates
 * defaults, then starts a save loop that writes the same object every 5000 ms. The properties read
 * and write straight through to the data, and the Add methods raise coins or diamonds in place.
 */
using System.Timers;
using UnityEngine.UI;


/// <summary>
/// 顶部控件数据模拟类
/// </summary>
public class TopTitleModel
{
    /// <summary>
    /// Divisor from the slowest stage's income to the shown idle rate, so 30 becomes 3.
    /// </summary>
    public const int IDLE_RADIO = 10;

    TopTitleData data;

    public TopTitleModel()
    {
        data = XmlOperationUtil.GetInstance().LoadXML(typeof(TopTitleData)) as TopTitleData;
        if (data == null)
        {
            data = new TopTitleData();
        }
        ThreadSaveData.loop(save, 5000);
    }

    /// <summary>
    /// get/set方法取读闲置金币数量
    /// </summary>
    public BigDecimal IdleCoins
    {
        get { return data.IdleCoins; }
        set { data.IdleCoins = value; }
    }

    /// <summary>
    /// get/set取读金币数量
    /// </summary>
    public BigDecimal Coin
    {
        get { return data.Coins; }
        set { data.Coins = value; }
    }

    public long SuperCash
    {
        get { return data.SuperCash; }
        set { data.SuperCash = value; }
    }

    public TopTitleData Getdata()
    {
        // Returns the live object, not a copy, so changes made through it are written by the next
        // save.
        return data;
    }

    /// <summary>
    /// 涨金币到总数中
    /// </summary>
    public void AddSumCoins(BigDecimal bigDecimal)
    {
        data.Coins += bigDecimal;
    }

    /// <summary>
    /// 涨钻石到总数中
    /// </summary>
    public void AddCash(long cash)
    {
        data.SuperCash += cash;
    }

    public void save(object obj, ElapsedEventArgs a)
    {
        XmlOperationUtil.GetInstance().SaveData(data, typeof(TopTitleData));
    }
}
