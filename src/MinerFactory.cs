/*
 * Spawns miner prefabs for its corridor when an add-miner message names its floor, shifting each
 * one horizontally by its id.
 */
using BFF;
using UnityEngine;

//巷道矿工创建
public class MinerFactory : MonoBehaviour
{
    public const int ADD_MINER_GRADE = 5;
    public const int MINER_MAX_NUMBER = 5;
    /// <summary>
    /// Offsets for ids 1 to 5, indexed by id - 1: id 3 stays centred and id 1 shifts by -0.4. Ids
    /// outside 1 to 5 throw an index error.
    /// </summary>
    public static float[] POS_OFFSET = {-0.4f, -0.2f, 0f, 0.2f, 0.4f};
    private CorridorView corridorView;
    private Context context;
    private Messenger messenger;
    private int floor;
    private int minerId;

    void Awake()
    {
        context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        corridorView = gameObject.GetComponent<CorridorView>();
        messenger.Subscribe<IntAndInt>("msg.corridors.add.miner", AddMiner);
    }

    public void SetFloor(int floor)
    {
        // Must be set before add-miner messages arrive; until then floor is 0.
        this.floor = floor;
    }

    private void AddMiner(IntAndInt msg)
    {
        if (msg.Data1 == floor)
        {
            NewMiner(msg.Data2);
        }
    }

    private void NewMiner(int id)
    {
        GameObject miner = Instantiate(corridorView.miner, gameObject.transform);
        Vector3 localP = miner.transform.localPosition;
        localP.x += POS_OFFSET[id - 1];
        miner.transform.localPosition = localP;
        miner.AddComponent<MinerViewModel>().SetFloorAndMinerId(floor, id);
        miner.SetContext(context);
    }
}
