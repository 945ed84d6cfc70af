/// <summary>
/// Serializable car state: the coins one trip can carry, the coins on board, and the upgrade data.
/// </summary>
[System.Serializable]
public class CarData
{
	private BigDecimal carCapacity;
	public BigDecimal CarCapacity {
		get { return carCapacity; }
		set { carCapacity = value; }
	}

	private BigDecimal carLoadCapacity;
	public BigDecimal CarLoadCapacity {
		get { return carLoadCapacity; }
		set { carLoadCapacity = value; }
	}

	private int grade;
	public int Grade {
		get { return grade; }
		set { grade = value; }
	}

	private BigDecimal yieldSpeed;
	public BigDecimal YieldSpeed {
		get { return yieldSpeed; }
		set { yieldSpeed = value; }
	}

	private BigDecimal upGradeNeedCoins;
	public BigDecimal UpGradeNeedCoins {
		get { return upGradeNeedCoins; }
		set { upGradeNeedCoins = value; }
	}

	private float cashPercent;
	public float CashPercent {
		get { return cashPercent; }
		set { cashPercent = value; }
	}

	private int addCashNumber;
	public int AddCashNumber {
		get { return addCashNumber; }
		set { addCashNumber = value; }
	}

	/// <summary>
	/// A new car starts empty at grade 1.
	/// </summary>
	public CarData ()
	{
		carCapacity = BigDecimal.Zero;
		carLoadCapacity = BigDecimal.Zero;
		yieldSpeed = BigDecimal.Zero;
		upGradeNeedCoins = BigDecimal.Zero;
		grade = 1;
	}
}
