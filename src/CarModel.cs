using System.Timers;

/// <summary>
/// Holds the car's saved state. Upgrade cost and capacity follow the elevator's curves; the yield is
/// the capacity over one round trip.
/// </summary>
public class CarModel
{
    /// <summary>
    /// Seconds to load a full car, as CarGameModel.UpdateShowProgressView times it.
    /// </summary>
    private const float LOAD_FULL_TIME = 2f;

    /// <summary>
    /// The cash reward bands by grade, as the elevator's: the cash within each band, the cash of the
    /// next band, and the band's last grade.
    /// </summary>
    private static readonly int[] BAND_CASH = { 2, 4, 4, 10, 10, 10, 20 };
    private static readonly int[] NEXT_CASH = { 4, 4, 10, 10, 10, 20, 20 };
    private static readonly int[] BAND_END = { 10, 40, 80, 150, 300, 500, 800 };

    CarData carData;

    public CarData CarData
    {
        get { return carData; }
    }

    public CarModel()
    {
        carData = XmlOperationUtil.GetInstance().LoadXML(typeof(CarData)) as CarData;
        if (carData == null)
        {
            carData = new CarData();
            carData.CarCapacity = ElevatorModel.getLiftCapacity(1);
            carData.UpGradeNeedCoins = ElevatorModel.UpgradeLift(2);
            carData.YieldSpeed = GetYieldSpeed(carData.CarCapacity);
        }

        UpdateSpeedCash(false, carData.Grade);
        ThreadSaveData.loop(Save, 5000);
    }

    public void Upgrade()
    {
        carData.Grade++;
        carData.CarCapacity = ElevatorModel.getLiftCapacity(carData.Grade);
        carData.UpGradeNeedCoins = ElevatorModel.UpgradeLift(carData.Grade + 1);
        carData.YieldSpeed = GetYieldSpeed(carData.CarCapacity);
    }

    private BigDecimal GetYieldSpeed(BigDecimal capacity)
    {
        return capacity / (GameModel.CAR_MOVE_FIRST_TIME + LOAD_FULL_TIME + GameModel.CAR_MOVE_SECOND_TIME);
    }

    /// <summary>
    /// Sets the cash reward and the progress within the grade's band; an upgrade that reaches the
    /// band's end pays the band's cash and loads the next band's, with the bar back at 0.
    /// </summary>
    public int UpdateSpeedCash(bool isUpgrade, int grade)
    {
        int start = 0;
        for (int i = 0; i < BAND_END.Length; i++)
        {
            if (grade <= BAND_END[i])
            {
                carData.AddCashNumber = grade == BAND_END[i] ? NEXT_CASH[i] : BAND_CASH[i];
                carData.CashPercent = grade == BAND_END[i] ? 0 : (grade - start) * 1f / (BAND_END[i] - start);
                return grade == BAND_END[i] && isUpgrade ? BAND_CASH[i] : 0;
            }
            start = BAND_END[i];
        }
        return 0;
    }

    public void LoadCoins(BigDecimal coins)
    {
        carData.CarLoadCapacity += coins;
    }

    public void UninstallCoins()
    {
        carData.CarLoadCapacity = BigDecimal.Zero;
    }

    public void Save(object obj, ElapsedEventArgs a)
    {
        XmlOperationUtil.GetInstance().SaveData(carData, typeof(CarData));
    }
}
