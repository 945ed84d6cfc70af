/*
 * Builds a vertical strip of background tiles once at setup, then slides the whole strip down as
 * corridors unlock. Setup records the starting local y, spawns the tiles and subscribes to
 * corridor-init, corridor-added and barrier-removal messages. Both corridor messages set
 * unlockedCount and call SetTransform. SetTransform maps that count to a tile index, posts it for
 * the camera and repositions the strip. Barrier removal only hides a named child.
 */
using System.Collections.Generic;
using BFF;
using UnityEngine;

//巷道的层级背景
public class CorridorBackground : AbstractViewModel
{
    public const string BARRIER_NAME = "barrier";
    public const string GOLD_NAME = "gold";
    /// <summary>
    /// Number of unlocked floors, taken from the init list length or from the floor of the newly
    /// added corridor.
    /// </summary>
    private int unlockedCount;
    public const int GOLD_TYPE_COUNT = 5;
    public const int FIRST_SHOW_NUMBER = 5;
    public const int OTHER_SHOW_NUMBER = 5;
    public const int PERTYPE_REAL_NUMBER = 10;
    private float initPosition;
    private CorridorBackgroundView view;

    /// <summary>
    /// Index of the last gold tile placed. Starting at -1 makes the first tile gold0 with zero
    /// vertical offset, and each barrier reuses the current value so it sits on the tile just
    /// placed.
    /// </summary>
    private int showPosition = -1;

    //保证id由小到大排列
    private int barrierId = 1;


    protected override void Setup()
    {
        view = GetComponent<CorridorBackgroundView>();
        initPosition = transform.localPosition.y;
        InitBackground();
        messenger.Subscribe<IReadOnlyList<CorridorData>>("msg.corridors.init.view", InitPosition);
        messenger.Subscribe<CorridorData>("msg.corridors.add.corridor", MoveDown);
        messenger.Subscribe<int>("msg.remove.barrier", RemoveBarrier);
    }

    private void RemoveBarrier(int id)
    {
        // Barrier names are multiples of PERTYPE_REAL_NUMBER (barrier10, barrier20 and so on), so
        // an id not of that form finds nothing and the call does nothing.
        transform.Find(BARRIER_NAME+id)?.gameObject.SetActive(false);
    }

    protected override void OnStart()
    {
    }

    private void MoveDown(CorridorData obj)
    {
        unlockedCount = obj.Floor;
        SetTransform();
    }

    private void InitPosition(IReadOnlyList<CorridorData> datas)
    {
        unlockedCount = datas.Count;
        SetTransform();
    }

    private void InitBackground()
    {
        // Five rounds of five gold tiles, round i using sprite i, each round followed by a barrier
        // using sprite 0; then five more tiles of sprite 5. That makes thirty gold tiles, gold0 to
        // gold29, and five barriers.
        for (int i = 1; i <= GOLD_TYPE_COUNT; i++)
        {
            if (i == 1)
            {
                for (int j = 1; j <= FIRST_SHOW_NUMBER; j++)
                {
                    CreateBackground(i, false);
                    if (j == FIRST_SHOW_NUMBER)
                        CreateBackground(0, true);
                }
            }
            else
            {
                //其他每种前5个背景显示基准背景。
                for (int j = 1; j <= OTHER_SHOW_NUMBER; j++)
                {
                    CreateBackground(i, false);
                    if (j == OTHER_SHOW_NUMBER)
                        CreateBackground(0, true);
                }
            }
        }

        for (int i = 0; i < OTHER_SHOW_NUMBER; i++)
        {
            CreateBackground(GOLD_TYPE_COUNT, false);
        }
    }

    private int GetBackgroundPosition()
    {
        int realIndex;
        if (unlockedCount <= OTHER_SHOW_NUMBER)
        {
            //基础的都是5个，前5层背景，显示的都是和层数对应的基础背景
            realIndex = unlockedCount;
        }
        else if (unlockedCount <= PERTYPE_REAL_NUMBER)
        {
            //前10层，伴随着下移的是新的基础图形，5层一下移。背景一直显示最后一个背景
            realIndex = FIRST_SHOW_NUMBER;
        }
        else
        {
            // Past ten floors, each band of ten moves the strip during its first five floors and
            // holds for the last five. Example: 13 gives liveType 1, remainder 3 and index 8; 17
            // gives 10; 23 gives 13; 27 gives 15.
            int liveType = unlockedCount / PERTYPE_REAL_NUMBER;
            //每一种，一开始都是5个基础图，10层以后都是10个基础图一循环。位置也跟着下移。
            int remainder = unlockedCount % PERTYPE_REAL_NUMBER;
            if (remainder <= OTHER_SHOW_NUMBER)
            {
                realIndex = (liveType - 1) * OTHER_SHOW_NUMBER + PERTYPE_REAL_NUMBER - OTHER_SHOW_NUMBER + remainder;
            }
            else
            {
                realIndex = liveType * OTHER_SHOW_NUMBER + PERTYPE_REAL_NUMBER - OTHER_SHOW_NUMBER;
            }
        }

        return realIndex;
    }

    private void CreateBackground(int position, bool isBarrier)
    {
        // An out-of-range sprite index creates nothing and leaves showPosition unchanged.
        if (position < 0 || position >= view.backgrounds.Length)
            return;

        GameObject gameobj = Instantiate(view.barrierLock, transform);

        //判断是否是障碍物
        if (!isBarrier)
        {
            showPosition++;
            gameobj.name = GOLD_NAME + showPosition;
        }
        else
        {
            //障碍物显示在哪种金块上
            gameobj.name = BARRIER_NAME + barrierId * PERTYPE_REAL_NUMBER;
            barrierId++;
            gameobj.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }

        Vector3 localP = gameobj.transform.localPosition;
        localP.y -= CorridorsFactory.CORRIDORS_HEIGHT * showPosition;
        gameobj.transform.localPosition = localP;

        gameobj.GetComponent<SpriteRenderer>().sprite = view.backgrounds[position];
    }

    //配置整体下移
    private void SetTransform()
    {
        Vector3 localP = transform.localPosition;
        int realIndex = GetBackgroundPosition();
        messenger.Post("msg.camera.lowest.position", realIndex);
        // Moves the strip down by realIndex slots from its starting position.
        localP.y = initPosition - realIndex * CorridorsFactory.CORRIDORS_HEIGHT;
        transform.localPosition = localP;
    }
}
