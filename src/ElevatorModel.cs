/*
 * Holds the elevator's saved data and the formulas for capacity, upgrade cost, earnings speed and
 * diamond rewards. The constructor loads ElevatorData through XmlOperationUtil, builds starting
 * values if nothing loads, and starts a 5000 ms save loop that writes the same object back.
 * upGrade raises the grade and recomputes the derived values. UpdateSpeedCash picks a grade band
 * and lets getNeedAddCash update the reward and progress fraction.
 */
using System;
using System.Timers;
using UnityEngine;

public class ElevatorModel
{
    /// <summary>
    /// Seconds per floor traveled and total seconds of loading; both feed GetLiftEarningsSpeed.
    /// </summary>
    public const float MOVE_ONE_FLOOR_TIME = 3f;
    public const float LOAD_TOTAL_TIME = 2f;
    ElevatorData elevatorData;

    public ElevatorData ElevatorData
    {
        get
        {
            return elevatorData;
        }
    }

    public ElevatorModel()
    {
        elevatorData = XmlOperationUtil.GetInstance().LoadXML(typeof(ElevatorData)) as ElevatorData;
        if (elevatorData == null)
        {
            elevatorData = new ElevatorData();
            // Fresh data uses the grade-1 capacity, the cost of reaching grade 2, and a speed for
            // one floor.
            elevatorData.ElevatorCapacity = getLiftCapacity(1);
            elevatorData.UpGradeNeedCoins = UpgradeLift(2);
            elevatorData.YieldSpeed = GetLiftEarningsSpeed(elevatorData.ElevatorCapacity, 1);
        }

        // Runs with isUpgrade false only to refresh AddCashNumber and CashPercent for the loaded
        // grade; the returned reward is dropped.
        UpdateSpeedCash(false, elevatorData.Grade);
        ThreadSaveData.loop(Save, 5000);
    }

    public void addElevatorCoin(BigDecimal bigDecimal)
    {
        elevatorData.ElevatorLoadCapacity += bigDecimal;
    }

    public void reduceElevatorCoin()
    {
        elevatorData.ElevatorLoadCapacity = BigDecimal.Zero;
    }

    public void upGrade(int corridorCount)
    {
        // Capacity uses the new grade, while the cost is for the grade after it. The speed uses
        // the corridor count passed in, not the single floor the constructor uses.
        elevatorData.Grade++;
        elevatorData.ElevatorCapacity = getLiftCapacity(elevatorData.Grade);
        elevatorData.UpGradeNeedCoins = UpgradeLift(elevatorData.Grade + 1);
        elevatorData.YieldSpeed = GetLiftEarningsSpeed(elevatorData.ElevatorCapacity, corridorCount);
    }

    public static BigDecimal UpgradeLift(int grade)
    {
        // Cost grows by e^0.18 (about 1.197) per grade from a base of 400, so grade 2 costs about
        // 400 × 1.433 ≈ 573.
        return Math.Pow(Math.Pow(Math.E, 0.18), grade) * 400;
    }

    /// <summary>
    /// 更新升级可获得的钻石
    /// </summary>
    public int UpdateSpeedCash(bool isUpgrade, int floor)
    {
        // Band limits are 10, 40, 80, 150, 300, 500 and 800. Above 800 no branch matches, so 0 is
        // returned and both fields stay unchanged. Each branch sets AddCashNumber before
        // getNeedAddCash reads it.
        var needCash = 0;
        var grade = elevatorData.Grade;
        if (grade <= 10)
        {
            elevatorData.AddCashNumber = 2;
            // The third argument is the reward written for the next band once the grade reaches
            // this band's end.
            needCash = getNeedAddCash(isUpgrade, grade, 4, 0, 10);
        }
        else if (grade <= 40)
        {
            elevatorData.AddCashNumber = 4;
            needCash = getNeedAddCash(isUpgrade, grade, 4, 10, 40);
        }
        else if (grade <= 80)
        {
            elevatorData.AddCashNumber = 4;
            needCash = getNeedAddCash(isUpgrade, grade, 10, 40, 80);
        }
        else if (grade <= 150)
        {
            elevatorData.AddCashNumber = 10;
            needCash = getNeedAddCash(isUpgrade, grade, 10, 80, 150);
        }
        else if (grade <= 300)
        {
            elevatorData.AddCashNumber = 10;
            needCash = getNeedAddCash(isUpgrade, grade, 10, 150, 300);
        }
        else if (grade <= 500)
        {
            elevatorData.AddCashNumber = 10;
            needCash = getNeedAddCash(isUpgrade, grade, 20, 300, 500);
        }
        else if (grade <= 800)
        {
            elevatorData.AddCashNumber = 20;
            needCash = getNeedAddCash(isUpgrade, grade, 20, 500, 800);
        }

        return needCash;
    }

    /// <summary>
    /// 实际增加的钻石数量
    /// </summary>
    private int getNeedAddCash(bool isUpgrade, int floor, int nextCash, int start, int end)
    {
        // AddCashNumber is read before it can be overwritten, so at a band end the current band's
        // reward is returned. For example, grade 10 with isUpgrade true returns 2 and leaves
        // AddCashNumber at 4 and CashPercent at 0.
        var grade = elevatorData.Grade;
        var cash = elevatorData.AddCashNumber;
        if (grade == end)
        {
            elevatorData.AddCashNumber = nextCash;
            elevatorData.CashPercent = 0;
            if (isUpgrade)
            {
                return cash;
            }
            return 0;
        }

        // Bar fraction within the band; grade 25 in band 10..40 gives 15 / 30 = 0.5.
        elevatorData.CashPercent = (grade - start) * 1f / (end - start);
        return 0;
    }

    public static BigDecimal getLiftCapacity(int grade)
    {
        // Base 450 grows by e^0.28 per grade. From grade 10 on, an extra 2.5^k factor applies: k
        // is 1 below 20, 2 below 40, 3 below 120, and grade / 200 + 4 (integer division) after
        // that. Grade 1 gives about 450 × 1.323 ≈ 595.
        BigDecimal j = 450;
        const double c = 0.28;
        var g = Math.Pow(Math.E, c);

        if (grade >= 10)
        {
            if (grade < 20)
            {
                j *= 2.5;
            }
            else if (grade < 40)
            {
                j *= Math.Pow(2.5, 2);
            }
            else if (grade < 80)
            {
                j *= Math.Pow(2.5, 3);
            }
            else if (grade < 120)
            {
                j *= Math.Pow(2.5, 3);
            }
            else
            {
                j *= Math.Pow(2.5, grade / 200 + 4);
            }
        }

        return Math.Pow(g, grade) * j;
    }

    public BigDecimal GetLiftEarningsSpeed(BigDecimal capacity, int floorCount)
    {
        // Capacity divided by a doubled trip of load time plus travel time. For example, capacity
        // 600 over 1 floor gives 600 / ((2 + 3) × 2) = 60.
        return capacity / ((LOAD_TOTAL_TIME + floorCount * MOVE_ONE_FLOOR_TIME) * 2f);
    }

    public void Save(object obj, ElapsedEventArgs a)
    {
        XmlOperationUtil.GetInstance().SaveData(elevatorData, typeof(ElevatorData));
    }
}
