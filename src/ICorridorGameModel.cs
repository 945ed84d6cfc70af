/// <summary>
/// What GameModel asks of the floors.
/// </summary>
public interface ICorridorGameModel
{
    void SetCallback(CorridorGameModel.AddCash addCash);
    int InitCorridor();
    void ChangeManager(int floor);
    void StartSkill(int floor);
    BigDecimal Inquire(int floor, BigDecimal capacity);
    void DumpCoins(int floor, BigDecimal moveCoins);
    /// <summary>
    /// Coin amounts are BigDecimal, with no size limit and six decimal places; cash amounts in this
    /// interface are long or int, as ICoinsCashModel keeps cash as long.
    /// </summary>
    BigDecimal UpgradeNeedCoins(int floor);
    void UpgradeMiner(int floor);
    BigDecimal AddCorridorNeedCoins();
    long AddCorridorNeedCash();
    void CreateCorridor(bool useCoin);
    BigDecimal UnlockBarrierNeedCoins();
    int UnlockBarrierNeedCash();
    void StartUnlockBarrier();
    void ReduceWaitingTimeByCash();
    void SaveModelData();
}
