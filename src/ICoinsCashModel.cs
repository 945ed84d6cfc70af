/// <summary>
/// Coins and cash held by the player.
/// </summary>
public interface ICoinsCashModel
{
    void AddCash(long cash);
    void AddCoins(BigDecimal coins);
    void ConsumeCash(long cash);
    void ConsumeCoins(BigDecimal coins);
    long CurCash();
    BigDecimal CurCoinsCount();
}
