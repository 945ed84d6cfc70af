/*
 * Serializable data holder for one elevator's state: position, speed, capacity, current load,
 * grade, yield speed, upgrade cost, whether it has a manager, and two cash values. Every property
 * is a plain getter and setter over its private field, with no checks or side effects. The
 * constructor sets the starting values. The BigDecimal amounts are never left unset, so callers
 * can do arithmetic on them right away.
 */
using UnityEngine;
 
[System.Serializable]
public class ElevatorData 
{
	private float elecatorLocation;
	public float ElecatorLocation {
		get {
			return elecatorLocation;
		}
		set {
			elecatorLocation = value;
		}
	}

	private float elecatorSpeed;
	public float ElecatorSpeed {
		get {
			return elecatorSpeed;
		}
		set {
			elecatorSpeed = value;
		}
	}

	private BigDecimal elevatorCapacity;
	public BigDecimal ElevatorCapacity {
		get {
			return elevatorCapacity;
		}
		set {
			elevatorCapacity = value;
		}
	}

	private BigDecimal elevatorLoadCapacity;
	public BigDecimal ElevatorLoadCapacity {
		get {
			return elevatorLoadCapacity;
		}
		set {
			elevatorLoadCapacity = value;
		}
	}
		
	private int grade;
	public int Grade {
		get {
			return grade;
		}
		set {
			grade = value;
		}
	}

	private BigDecimal yieldSpeed;
	public BigDecimal YieldSpeed {
		get {
			return yieldSpeed;
		}
		set {
			yieldSpeed = value;
		}
	}

	private BigDecimal upGradeNeedCoins;
	public BigDecimal UpGradeNeedCoins {
		get {
			return upGradeNeedCoins;
		}
		set {
			upGradeNeedCoins = value;
		}
	}

	private bool isHaveManager;
	public bool IsHaveManager {
		get {
			return isHaveManager;
		}
		set {
			isHaveManager = value;
		}
	}

	private int addCashNumber;
	public int AddCashNumber {
		get {
			return addCashNumber;
		}
		set {
			addCashNumber = value;
		}
	}

	private float cashPercent;
	public float CashPercent {
		get {
			return cashPercent;
		}
		set {
			cashPercent = value;
		}
	}

	/// <summary>
	/// A new elevator starts at grade 1 with a capacity of 200. Current load, yield speed and
	/// upgrade cost start at BigDecimal.Zero. The float, int and bool fields keep their defaults of
	/// 0 and false.
	/// </summary>
	public ElevatorData ()
	{
		elevatorCapacity = new BigDecimal (200L);
		elevatorLoadCapacity = BigDecimal.Zero;
		yieldSpeed = BigDecimal.Zero;
		upGradeNeedCoins = BigDecimal.Zero;
		grade = 1;
	}
}
