/*
 * Runs each miner's trip along its corridor as a timed async loop. A trip lasts TOTAL_TIME
 * milliseconds divided by the miner's velocity, and when it ends it pays the floor's per-trip
 * coins through the AddCoins callback. With a manager on the floor, a finished trip starts the
 * next one; without a manager, each tap starts a single trip. Speed changes from manager skills or
 * taps reschedule a running trip from the work left, using each miner's start time, remaining time
 * and two cancellation sources held in MinerModel. SetCallback must be called before any trip can
 * finish.
 */
using System;
using System.Threading;
using UniRx.Async;

/// <summary>
/// 挖矿的逻辑
/// </summary>
public class MinerGameModel
{
    public const int TOTAL_TIME = 5653;

    public const float CLICK_SPEED = 2;
    public const float ORIGINAL_SPEED = 1;
    /// <summary>
    /// At CLICK_SPEED a full trip takes 5653 / 2 = 2826 ms after the int cast, the same length as
    /// this boost.
    /// </summary>
    public const int CLICK_ACCELERATE_TIME = 2826;

    public delegate void AddCoins(int floor);

    private BFF.Messenger messenger;
    private AddCoins addCoins;

    private CorridorModel corridorModel;
    private MinerModel minerModel;

    public MinerGameModel(BFF.Messenger messenger, CorridorModel model)
    {
        this.messenger = messenger;

        this.corridorModel = model;
        // MinerModel receives the same live corridor list.
        this.minerModel = new MinerModel(model.Alldatas());
        this.InitMiner();
    }

    public void SetCallback(AddCoins action)
    {
        this.addCoins = action;
    }

    private void InitMiner()
    {
        // Each corridor gets min(MINER_MAX_NUMBER, grade / ADD_MINER_GRADE + 1) miners, numbered
        // from 1. Grade 0 gives one miner, and a grade equal to ADD_MINER_GRADE gives two.
        for (int i = 0; i < this.corridorModel.Alldatas().Count; i++)
        {
            int grade = this.corridorModel.Alldatas()[i].Grade;
            int floor = this.corridorModel.Alldatas()[i].Floor;
            int id = 0;
            while (grade >= 0 && id < MinerModel.MINER_MAX_NUMBER)
            {
                grade -= MinerModel.ADD_MINER_GRADE;
                id++;
                this.minerModel.AddMiner(floor, id);
                this.messenger.Post("msg.corridors.add.miner", new IntAndInt(floor, id));
            } 
        }
    }

    public void Upgrade(int floor)
    {
        // Reads the grade that CorridorModel.Upgrade has already raised.
        int grade = corridorModel.Alldatas()[floor-1].Grade;
        // A new miner joins at each multiple of ADD_MINER_GRADE below 25. On a managed floor it
        // copies miner 1's current speed, so it starts working right away.
        if (grade % MinerModel.ADD_MINER_GRADE == 0 && grade < 25)
        {
            int id = minerModel.MaxId(grade);
            this.AddMiner(floor, id);
            if (corridorModel.HaveManager(floor))
            {
                MinerStatusData status = minerModel.FindMinerByID(floor, 1);
                this.ChangeMinerVelocity(floor, id, status.curVelocity, false);
            }
        }
        sentEvent(floor, grade);
    }

    private void sentEvent(int floor, int grade)
    {
        // Only grades 10, 50 and multiples of 100 are reported.
        switch (grade)
        {
            case 10:
                break;
            case 50:
                break;
            default:
                if(grade % 100 != 0) return;
                break;
        }
        System.Collections.Generic.Dictionary<string, string> map = new System.Collections.Generic.Dictionary<string, string>();
        map.Add("minerlevel", floor+"");
        map.Add("numbers", grade+"");
        UmengManager.SendEvent("MainPage_MinerLevelUp_Clicked", map);
    }

    public void AddMiner(int floor, int id)
    {
        this.minerModel.AddMiner(floor, id);
        this.messenger.Post("msg.corridors.add.miner", new IntAndInt(floor, id));
    }

    /// <summary>
    /// ChangeVelocity and StopWorking apply the speed to every miner at once, while StartWorking
    /// staggers them.
    /// </summary>
    public void ChangeVelocity(int floor, float velocity, int grade)
    {
        int maxId = this.minerModel.MaxId(grade);
        for (int id = 1; id <= maxId; id++)
        {
            this.ChangeMinerVelocity(floor, id, velocity, false);
        }
    }

    public async void StartWorking(int floor, float velocity, int grade)
    {
        int maxId = this.minerModel.MaxId(grade);
        for (int id = 1; id <= maxId; id++)
        {
            this.ChangeMinerVelocity(floor, id, velocity, false);
            // Managed miners are started one second apart. The wait takes no miner's trip token,
            // so a tap that cancels a trip does not stop the stagger.
            await UniTask.Delay(1000, false, PlayerLoopTiming.Update);
        }
    }

    public void StopWorking(int floor, float velocity, int grade)
    {
        int maxId = this.minerModel.MaxId(grade);
        for (int id = 1; id <= maxId; id++)
        {
            this.ChangeMinerVelocity(floor, id, velocity, false);
        }
    }

    private async void ChangeMinerVelocity(int floor, int id, float velocity, bool isClick)
    {
        MinerStatusData status = minerModel.FindMinerByID(floor, id);
        // The speed message is posted for the view even when the floor has no manager and nothing
        // else changes.
        messenger.Post("msg.manager.accelerate", new IntAndFloat(MinerModel.GetMinerId(floor, id), velocity));
        if (!this.corridorModel.HaveManager(floor))
        {
            return;
        }

        // An idle miner just starts a fresh trip at the new speed.
        if (!status.isRunning)
        {
            status.curVelocity = velocity;
            this.MinerMove(floor, id);
            return;
        }

        DateTime now = DateTime.Now;
        TimeSpan elapsed = now - status.startTime;
        status.startTime = now;
        // A manager-driven change cancels any pending tap boost, so the boost's restore to normal
        // speed cannot overwrite this speed. A tap's own change keeps the token that
        // ClickAccelerate is waiting on.
        if (!isClick)
        {
            status.clickCts.Cancel();
            status.clickCts = new CancellationTokenSource();
        }

        // Cancelling the trip token stops the earlier pending wait for this miner, so this call is
        // the one that finishes the trip.
        status.cts.Cancel();
        status.cts = new CancellationTokenSource();

        // Work left is counted in normal-speed milliseconds. After 2000 ms at speed 1, 5653 - 2000
        // = 3653 remain, which takes 1826 ms at speed 2.
        status.restTime = (int) (status.restTime - status.curVelocity * elapsed.TotalMilliseconds);
        status.curVelocity = velocity;
        status.millisecondsDelay = (int) (status.restTime / status.curVelocity);
        // When the work is already done, the trip pays at once with no wait.
        if (status.millisecondsDelay > 0)
        {
            await UniTask.Delay(status.millisecondsDelay, false, PlayerLoopTiming.Update, status.cts.Token);
        }

        // The floor may have lost its manager during the wait, in which case the miner stops.
        if (this.corridorModel.HaveManager(floor))
        {
            this.addCoins(floor);
            this.MinerMove(floor, id);
        }
        else
        {
            status.isRunning = false;
        }
    }

    public async void MinerMove(int floor, int id)
    {
        // Starts a full trip; startTime and restTime are reset so later speed changes measure from
        // this point.
        MinerStatusData status = this.minerModel.FindMinerByID(floor, id);
        status.isRunning = true;
        this.messenger.Post("msg.corridors.miner.move", new IntAndInt(floor, id));
        status.startTime = DateTime.Now;
        status.restTime = TOTAL_TIME;
        status.millisecondsDelay = (int) (TOTAL_TIME / status.curVelocity);
        if (status.millisecondsDelay > 0)
        {
            await UniTask.Delay(status.millisecondsDelay, false, PlayerLoopTiming.Update, status.cts.Token);
        }

        if (!status.cts.IsCancellationRequested)
        {
            this.addCoins(floor);
            if (corridorModel.HaveManager(floor))
            {
                this.MinerMove(floor, id);
            }
            else
            {
                status.isRunning = false;
            }
        }
    }

    public void OnMinerClick(int floor, int id)
    {
        // Without a manager, a tap starts one trip if the miner is idle. With a manager, a tap
        // boosts speed unless an accelerate skill is already running.
        MinerStatusData status = minerModel.FindMinerByID(floor, id);
        if (!this.corridorModel.HaveManager(floor))
        {
            if (!status.isRunning)
            {
                this.MinerMove(floor, id);
            }
        }
        else
        {
            if (!this.corridorModel.IsAccelerating(floor))
            {
                this.ClickAccelerate(floor, id);
            }
        }
    }

    public async void ClickAccelerate(int floor, int id)
    {
        MinerStatusData status = this.minerModel.FindMinerByID(floor, id);
        // Each tap replaces the click token and so cancels the previous tap's pending restore;
        // repeated taps keep the boost until 2826 ms after the last one.
        status.clickCts.Cancel();
        status.clickCts = new CancellationTokenSource();
        this.ChangeMinerVelocity(floor, id, CLICK_SPEED, true);
        await UniTask.Delay(CLICK_ACCELERATE_TIME, false, PlayerLoopTiming.Update, status.clickCts.Token);
        this.ChangeMinerVelocity(floor, id, ORIGINAL_SPEED, true);
        UmengManager.SendEvent("MainPage_TruckSpeedUp_Clicked");
    }
}
