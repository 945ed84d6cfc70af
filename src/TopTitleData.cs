/// <summary>
/// Serializable top-bar totals: idle coin rate, coins and diamonds, each behind a plain property. A
/// new record starts with 10 coins, zero diamonds and an idle rate of zero.
/// </summary>
[System.Serializable]
public class TopTitleData
{
    BigDecimal idleCoins;//闲置金币数量

    BigDecimal coins;//总金币数
    long superCash;//总钻石

    public TopTitleData()
    {
        idleCoins = 0;
        coins = 10;
        superCash = 0;
    }

    /// <summary>
    /// 这里get方法获得隐藏的属性值，set方法赋值
    /// </summary>
    public BigDecimal IdleCoins
    {
        get { return idleCoins; }
        set { idleCoins = value; }
    }

    public BigDecimal Coins
    {
        get { return coins; }
        set { coins = value; }
    }

    public long SuperCash
    {
        get { return superCash; }
        set { superCash = value; }
    }
}
