/// <summary>
/// Serializable record of the warehouse coin total, which starts at zero and is read and written
/// through a plain property.
/// </summary>
[System.Serializable]
public class GroundData
{
    BigDecimal groundWarehourse;//仓库金币数量

    public BigDecimal GroundWarehourse
    {
        get { return groundWarehourse; }//get方法获得隐藏的groundWarehourse值
        set { groundWarehourse = value; }//给groundWarehourse赋值
    }


    public GroundData()
    {
        groundWarehourse = 0;
    }
}
