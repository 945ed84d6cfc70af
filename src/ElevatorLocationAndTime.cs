/// <summary>
/// Holds the elevator's target position and move duration, so both travel in one move message.
/// </summary>
public class ElevatorLocationAndTime
{
    private float elecatorLocation;
    private float elecatorMoveTime;
    public ElevatorLocationAndTime()
    {
    }

    public float ElecatorLocation { get => elecatorLocation; set => elecatorLocation = value; }
    public float ElecatorMoveTime { get => elecatorMoveTime; set => elecatorMoveTime = value; }
}
