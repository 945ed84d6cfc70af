/*
 * Holds one floor's state as private fields behind plain get/set properties with no checks, so any
 * value, even a negative grade or coin count, is stored as given.
 */
using System;

//一层矿道的数据model
[Serializable]
public class CorridorData
{
    private int floor;
    private int grade;
    private BigDecimal coinCount;
    private BigDecimal onceAddCoins;
    private BigDecimal costUpdateCoins;
    private BigDecimal yieldSpeed;
    private float reducePercent;
    private bool haveManager;
    private float cashPercent;
    private int addCashNumber;

    /// <summary>
    /// Leaves every field at its default: grade 0, the BigDecimal fields zero and the flag false.
    /// XmlSerializer, which XmlOperationUtil uses, needs a public parameterless constructor on the
    /// types it reads.
    /// </summary>
    public CorridorData()
    {
    }

    /// <summary>
    /// A new floor starts at grade 1; coins, costs and speeds stay zero until set.
    /// </summary>
    public CorridorData(int floor)
    {
        this.floor = floor;
        grade = 1;
    }

    public int Floor
    {
        get => floor;
        set => floor = value;
    }

    public int Grade
    {
        get => grade;
        set => grade = value;
    }

    public BigDecimal CoinCount
    {
        get => coinCount;
        set => coinCount = value;
    }

    public BigDecimal OnceAddCoins
    {
        get => onceAddCoins;
        set => onceAddCoins = value;
    }

    public BigDecimal CostUpdateCoins
    {
        get => costUpdateCoins;
        set => costUpdateCoins = value;
    }

    public BigDecimal YieldSpeed
    {
        get => yieldSpeed;
        set => yieldSpeed = value;
    }

    public float ReducePercent
    {
        get => reducePercent;
        set => reducePercent = value;
    }

    public bool HaveManager
    {
        get => haveManager;
        set => haveManager = value;
    }

    public float CashPercent
    {
        get => cashPercent;
        set => cashPercent = value;
    }

    public int AddCashNumber
    {
        get => addCashNumber;
        set => addCashNumber = value;
    }
}
