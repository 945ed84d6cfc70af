/// <summary>
/// Stores the messenger given at construction; it defines no other behaviour.
/// </summary>
public class CorridorBottomGameModel
{
    private BFF.Messenger messenger;

    public CorridorBottomGameModel(BFF.Messenger messenger)
    {
        this.messenger = messenger;
    }
}
