/*
 * Holds the ground store between elevator and car. The elevator adds coins through AddCoins, the
 * car asks with RepoenseCoinsCar and then takes with ReduceCoins, and each change posts the new
 * total. When the store goes from empty to non-empty, the registered callback lets GameModel
 * restart a waiting car.
 */
using BFF;
using UnityEngine;

public class GroundGameModel
{
    private GroundModel groundModel;

    private Messenger messenger;

    public delegate void SendCollectCoinsCar();

    private SendCollectCoinsCar  sendCollectCoinsCar;

    public GroundGameModel(Messenger messenger) 
    {
        groundModel = new GroundModel();
        this.messenger = messenger;
        messenger.Post("msg.ground.view.update", groundModel.GroundData.GroundWarehourse);
    }

    internal void GroundRequestCallback(SendCollectCoinsCar sendCollectCoinsCar)
    {
        this.sendCollectCoinsCar = sendCollectCoinsCar;
    }

    public void AddCoins(BigDecimal obj)
    {
        // The empty check happens before adding, so the callback fires only on the empty to
        // non-empty change; it runs after the add, so the car sees the new coins.
        if(groundModel.GroundData.GroundWarehourse._bigIntValue == 0)
        {
            groundModel.addCoin(obj);
            sendCollectCoinsCar.Invoke();
        }
        else
        {
            groundModel.addCoin(obj);
        }
        messenger.Post("msg.ground.view.update", groundModel.GroundData.GroundWarehourse);
    }

    public BigDecimal RepoenseCoinsCar(BigDecimal needCoin)
    {
        // Returns the smaller of store and need: store 80 and need 50 gives 50, store 30 gives 30,
        // and an exact 50 takes the second branch and still gives 50.
        if (groundModel.GroundData.GroundWarehourse > needCoin)
        {
            return needCoin;
        }
        else if(groundModel.GroundData.GroundWarehourse._bigIntValue != 0)
        {
            return groundModel.GroundData.GroundWarehourse;
        }
        else
        {
            return 0;
        }
    }

    public void ReduceCoins(BigDecimal moveCoins)
    {
        groundModel.reduceGroundWarehourseCoin(moveCoins);
        messenger.Post("msg.ground.view.update", groundModel.GroundData.GroundWarehourse);
    }

    internal void SaveModelData()
    {
        groundModel.Save(null, null);
    }
}
