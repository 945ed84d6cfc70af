/*
 * Owns the warehouse coin total. It loads GroundData through XmlOperationUtil, falls back to a new
 * zero record, and starts a 5000 ms save loop that writes the same object back. addCoin and
 * reduceGroundWarehourseCoin change that total in place.
 */
using System.Timers;

public class GroundModel
{
    GroundData groundData;

    public GroundData GroundData
    {
        get
        {
            return groundData;
        }
    }


    public GroundModel()
    {
        // The as cast yields null when the loaded object is not a GroundData, which sends that
        // case to the fallback below.
        groundData = XmlOperationUtil.GetInstance().LoadXML(typeof(GroundData)) as GroundData;
        if (groundData == null)
        {
            groundData = new GroundData();
        }

        ThreadSaveData.loop(Save, 5000);

    }

    /// <summary>
    /// 往仓库加钱
    /// </summary>
    /// <param name="bigDecimal"></param>
    public void addCoin(BigDecimal bigDecimal)
    {
        groundData.GroundWarehourse += bigDecimal;
    }

    /// <summary>
    /// 减少仓库的钱
    /// </summary>
    /// <param name="bigDecimal"></param>
    public void reduceGroundWarehourseCoin(BigDecimal bigDecimal)
    {
        groundData.GroundWarehourse -= bigDecimal;
    }

    public void Save(object obj, ElapsedEventArgs a)
    {
        XmlOperationUtil.GetInstance().SaveData(groundData, typeof(GroundData));
    }
}
