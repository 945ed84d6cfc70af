/*
 * Holds the cost and barrier state of the next floor to build. The constructor loads saved data
 * from XML or starts fresh, registers Save to run repeatedly with interval 5000, sets Floor to the
 * given floor and calls UpgradeData, which increments Floor before recomputing every cost, so the
 * stored floor is one past the argument. Every tenth floor is a barrier with a cash price and a
 * waiting time in seconds; UpdateWaitEndTime starts that wait and UpdateWaitingNeedCash scales the
 * price by the time left.
 */
using System;
using System.Numerics;
using BFF;
using UnityEngine;

public class CorridorBottomModel
{
    /// <summary>
    /// Seconds cut from the wait per reward: 1800, half an hour.
    /// </summary>
    const int REWARD_REDUCE_TIME = 1800;
    private CorridorBottomData data;

    public CorridorBottomModel(int curFloor)
    {
        InitData(curFloor);
    }

    private void InitData(int curFloor)
    {
        data = XmlOperationUtil.GetInstance().LoadXML(typeof(CorridorBottomData)) as CorridorBottomData;

        if (data == null)
        {
            data = new CorridorBottomData();
        }
        // Save writes the whole data object, so later changes are picked up without
        // re-registering.
        ThreadSaveData.loop(Save, 5000);
        data.Floor = curFloor;
        UpgradeData();
    }

    public void UpgradeData()
    {
        // Incremented first so every Calculate method sees the new floor.
        data.Floor++;
        data.CostCash = CalculateCostCash();
        data.CostCoin = CalculateCostCoins();
        data.TotalBarriercash = CalculateNeedTotalCash();
        data.TotalWaitingTime = (int)CalculateNeedTotalWaitingTime();
    }

    public int UpdateWaitingNeedCash()
    {
        // Floor 20 waits 14400 s for 150 cash; with 7200 s left this gives 7200 / 14400 × 150 =
        // 75, and once the end time has passed the negative result is clamped to 0.
        double secs = (data.WaitEndTime - DateTime.Now).TotalSeconds;
        data.Realbarriercash = (int)(secs / data.TotalWaitingTime * data.TotalBarriercash);

        if (data.Realbarriercash < 0)
        {
            data.Realbarriercash = 0;
        }

        return data.Realbarriercash;
    }

    public void ReduceWaitTime()
    {
        // Moves the end time 1800 seconds earlier, then reprices.
        data.WaitEndTime = data.WaitEndTime.AddSeconds(-REWARD_REDUCE_TIME);
        UpdateWaitingNeedCash();
    }

    public void UpdateWaitEndTime()
    {
        data.WaitEndTime = DateTime.Now.AddSeconds(CalculateNeedTotalWaitingTime());
    }

    public int Floor
    {
        get { return data.Floor; }
        set { data.Floor = value; }
    }

    public bool IsBarrier()
    {
        return Floor % 10 == 0;
    }

    public long CostCash
    {
        get { return data.CostCash; }
    }

    public BigDecimal CostCoin
    {
        get { return data.CostCoin; }
    }

    public DateTime WaitEndTime
    {
        get { return data.WaitEndTime; }
    }

    public int TotalWaitingTime
    {
        get { return data.TotalWaitingTime; }
    }

    public CorridorBottomData BottomData
    {
        get { return data; }
    }

    /// <summary>
    /// Floor 1 costs 10, 2 costs 1000, 3 costs 30000, then each floor costs 20 times more: floor 4
    /// is 600000, floor 5 is 12000000.
    /// </summary>
    private BigDecimal CalculateCostCoins()
    {
        int num = data.Floor;
        const int f2 = 1000;
        const int f3 = 30000;
        const int rate = 20;
        switch (num)
        {
            case 1:
                return 10;
            case 2:
                return f2;
            case 3:
                return f3;
            default:
                BigDecimal f = new BigDecimal(f3);
                return BigDecimal.Pow(rate, num - 3) * f;
        }
    }

    private long CalculateCostCash()
    {
        if (Floor % 10 == 0)
        {
            return 58;
        }

        return 10;
    }

    /// <summary>
    /// Floor 10 costs (1 + 1) × 50 = 100, floor 70 costs 400, and every barrier from 80 on stays at
    /// 400.
    /// </summary>
    private int CalculateNeedTotalCash()
    {
        if (Floor % 10 == 0)
        {
            if (Floor <= 70)
            {
                return (Floor / 10 + 1) * 50;
            }
            else
            {
                return 400;
            }
        }

        return 0;
    }

    /// <summary>
    /// Floor 10 waits 9000 seconds; later barriers wait Floor / 5 hours, e.g. floor 20 waits 14400
    /// and floor 30 waits 21600.
    /// </summary>
    private double CalculateNeedTotalWaitingTime()
    {
        if (Floor % 10 == 0)
        {
            if (Floor == 10)
            {
                return 2500 * 60 * 60 / 1000;
            }
            else
            {
                return Floor / 5 * 60 * 60;
            }
        }

        return 0;
    }

    public void Save(System.Object obj, System.Timers.ElapsedEventArgs a)
    {
        XmlOperationUtil.GetInstance().SaveData(data, typeof(CorridorBottomData));
    }

}
