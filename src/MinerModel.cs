/*
 * Keeps runtime state for every miner in a dictionary keyed by a combined id, floor times 10 plus
 * the miner's index, and converts between that key and its parts. New miners on a floor inherit
 * the first miner's velocity. Floor-wide velocity changes cover as many miners as the grade
 * allows.
 */
using System.Collections.Generic;
using System.Threading;
using System;

public class MinerStatusData
{
    //矿工状态类
    public const int TOTAL_TIME = 5653;
    public int minerId;
    public DateTime startTime;
    public float curVelocity=1;
    public int millisecondsDelay;
    public CancellationTokenSource cts;
    public CancellationTokenSource clickCts;
    public int restTime = TOTAL_TIME;
    public bool isRunning;
    public MinerStatusData(int minerId)
    {
        this.minerId = minerId;
        cts = new CancellationTokenSource();
        clickCts = new CancellationTokenSource();
    }
}

public class MinerModel
{
    public const int MINER_MAX_NUMBER = 5;
    public const int ADD_MINER_GRADE = 5;
    public const int MAX_COUNT = 10;

    private Dictionary<int, MinerStatusData> datas;

    public MinerModel(IReadOnlyList<CorridorData> corridorDatas)
    {
        datas = new Dictionary<int, MinerStatusData>();
    }

    public void AddMiner(int floor, int id)
    {
        int minerId = GetMinerId(floor, id);
        MinerStatusData statusData = new MinerStatusData(minerId);
        if (id != 1)
        {
            // Miner 1 of the floor must be added first or this lookup throws; adding the same id
            // twice makes Add throw.
            MinerStatusData data = datas[GetMinerId(floor, 1)];
            statusData.curVelocity = data.curVelocity;
        }
        datas.Add(minerId, statusData);
    }

    public MinerStatusData FindMinerByID(int floor, int id)
    {
        int minerId = GetMinerId(floor, id);
        MinerStatusData data;
        datas.TryGetValue(minerId, out data);
        return data;
    }

    public int MaxId(int grade)
    {
        // Grade 0 gives 1 miner, grade 12 gives 3, and grade 30 would give 7 but is clamped to 5.
        int max = grade/ADD_MINER_GRADE+1;
        if (max < 1)
            return 1;
        else if (max > MINER_MAX_NUMBER)
            return MINER_MAX_NUMBER;
        return max;
    }

    public void ChangefloorVelocity(int floor,int grade,float velocity)
    {
        int L = MaxId(grade);
        for(int i=1;i<=L;i++)
        {
            // Every miner up to MaxId must already exist, since a missing one comes back null
            // here.
            FindMinerByID(floor, i).curVelocity = velocity;
        }
        
    }

    public static int GetMinerId(int floor, int id)
    {
        return floor * MAX_COUNT + id;
    }

    public static IntAndInt GetFloorAndId(int minerId)
    {
        int floor = minerId / MAX_COUNT;
        int id = minerId - floor * MAX_COUNT;
        return new IntAndInt(floor,id);
    }
}
