/*
 * Small mutable pair classes that carry two values as one messenger payload, read back through
 * Data1 and Data2. ElevatorGameModel uses IntAndInt and IntAndManagerData with -1 as the elevator
 * slot index. Some pairs also have an empty constructor for filling the values in later.
 */
using System;

/// <summary>
/// Pairs an index or id with a BigDecimal amount.
/// </summary>
public class IntAndBigDecimal
{
    private int data1;
    private BigDecimal data2;


    public IntAndBigDecimal()
    {

    }
    public IntAndBigDecimal(int data1, BigDecimal data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public int Data1 { get => data1; set => data1 = value; }
    public BigDecimal Data2 { get => data2; set => data2 = value; }
}

/// <summary>
/// Pairs an index with a flag.
/// </summary>
public class IntAndBool
{
    private int data1;
    private bool data2;


    public IntAndBool()
    {

    }
    public IntAndBool(int data1, bool data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public int Data1 { get => data1; set => data1 = value; }
    public bool Data2 { get => data2; set => data2 = value; }
}

/// <summary>
/// Has no empty constructor, so both values must be given.
/// </summary>
public class IntAndFloat
{
    private int data1;
    private float data2;

    public IntAndFloat(int data1, float data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public int Data1 { get => data1; set => data1 = value; }
    public float Data2 { get => data2; set => data2 = value; }
}

/// <summary>
/// In ElevatorGameModel, Data1 is the slot index and Data2 is either a manager status constant or
/// the seconds left on a countdown.
/// </summary>
public class IntAndInt
{
    private int int1;
    private int int2;

    public IntAndInt(int data1, int data2)
    {
        this.int1 = data1;
        this.int2 = data2;
    }

    public int Data1 { get => int1; set => int1 = value; }
    public int Data2 { get => int2; set => int2 = value; }
}

/// <summary>
/// Data2 can be null when no manager is hired, as ChangeManager posts CurManager's result
/// unchecked.
/// </summary>
public class IntAndManagerData
{
    private int data1;
    private ManagerData data2;

    public IntAndManagerData()
    {

    }

    public IntAndManagerData(int data1, ManagerData data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public int Data1 { get => data1; set => data1 = value; }

    public ManagerData Data2 { get => data2; set => data2 = value; }
}

/// <summary>
/// Pairs a long value with a BigDecimal amount.
/// </summary>
public class LongAndBigDecimal
{
    private long data1;
    private BigDecimal data2;

    public LongAndBigDecimal(long data1, BigDecimal data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public long Data1 { get => data1; set => data1 = value; }
    public BigDecimal Data2 { get => data2; set => data2 = value; }
}

/// <summary>
/// Pairs a System.Type with a BigDecimal amount.
/// </summary>
public class TypeAndBigDecimal {
    private Type data1;
    private BigDecimal data2;

    public TypeAndBigDecimal()
    {
    }

    public TypeAndBigDecimal(Type data1, BigDecimal data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public Type Data1 { get => data1; set => data1 = value; }
    public BigDecimal Data2 { get => data2; set => data2 = value; }
}
