/*
 * Serializable holder for the bottom toolbar's state: floor, cash and coin costs, wait end time,
 * wait duration and barrier counts, each exposed through a plain get/set property.
 */
using System;
using Newtonsoft.Json;

//onshow下面工具条的数据model
[Serializable]
public class CorridorBottomData
{
    private int floor;
    private long costCash;
    private BigDecimal costCoins;
    private DateTime waitEndTime;
    private int totalWaitingTime; //最大的等待时间,每一个层的等待时间不同。
    private int totalBarriercash;//总的障碍物个数
    private int realbarriercash;//真实的层障碍物的个数

    /// <summary>
    /// Starts at floor 1, costing 10 cash and 10 coins; the time and count fields keep their
    /// default values.
    /// </summary>
    public CorridorBottomData()
    {
        floor = 1;
        costCash = 10;
        costCoins = new BigDecimal(10L);
    }

    public int Floor
    {
        get => floor;
        set => floor = value;
    }

    public long CostCash
    {
        get => costCash;
        set => costCash = value;
    }

    public BigDecimal CostCoin
    {
        get => costCoins;
        set => costCoins = value;
    }

    public DateTime WaitEndTime
    {
        get => waitEndTime;
        set => waitEndTime = value;
    }

    public int TotalBarriercash
    {
        get => totalBarriercash;
        set => totalBarriercash = value;
    }

    public int Realbarriercash
    {
        get => realbarriercash;
        set => realbarriercash = value;
    }

    public int TotalWaitingTime
    {
        get => totalWaitingTime;
        set => totalWaitingTime = value;
    }
}
