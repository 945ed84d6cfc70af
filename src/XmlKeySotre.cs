/// <summary>
/// Ids of the elevator and the car among the floors, as GameModel.Upgrade reads them.
/// </summary>
public class XmlKeySotre
{
    public enum Kind
    {
        Elevator = -1,
        Car = -2
    }
}
