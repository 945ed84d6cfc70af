/*
 * Implements ICoinsCashModel without effect. Every add and consume call returns without acting,
 * and both balances read as zero.
 */
using UnityEngine;


public class CoinsCashModel : ICoinsCashModel
{
    public void AddCash(long cash)
    {
    }

    public void AddCoins(BigDecimal coins)
    {
    }

    public void ConsumeCash(long cash)
    {
    }

    public void ConsumeCoins(BigDecimal coins)
    {
    }

    public long CurCash()
    {
        return 0;
    }

    public BigDecimal CurCoinsCount()
    {
        return BigDecimal.Zero;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
