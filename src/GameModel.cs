/*
 * Creates the sub-models, wires their callbacks and messenger subscriptions, and runs the elevator
 * and car loops as chained async steps. The elevator goes down one floor per MoveDown and loads
 * with ShowElevatorProgress. ContinueElevatorTrip then picks the next floor or the trip up, and
 * after unloading at the ground it only goes on if a manager is assigned. The car loops MoveFirst
 * → CollectCoins → ShowCarProgress → MoveSecond → MoveFirst. It pauses in a waiting state when the
 * ground is empty, until GroundGameModel calls SendCollectCoinsCar. Upgrade, manager and skill
 * requests are routed by type: -1 elevator, -2 car, any other value a corridor.
 */
using System;
using BFF;
using UnityEngine;
using UniRx.Async;

public class GameModel
{
    /// <summary>
    /// These ids also travel in messages; any value other than these two is treated as a corridor
    /// index.
    /// </summary>
    public const int TYPE_ELEVATOR = -1;//电梯
    public const int TYPE_CAR = -2;//小车

    /// <summary>
    /// Car leg durations in seconds at normal speed; each use divides them by carAccelerate.
    /// </summary>
    public const float CAR_MOVE_FIRST_TIME = 1.3f;
    public const float CAR_MOVE_SECOND_TIME = 2.6f;

    private ElevatorGameModel elevatorGameModel;

    private GroundGameModel groundGameModel;

    /// <summary>
    /// Elevator target position: 1 at the ground, -1.95 at floor 1, then moveDistance lower per
    /// floor, so floor 3 is -1.95 - 2 × 2.68 = -7.31.
    /// </summary>
    private float end = 1f;

    private CarGameModel carGameModel;

    private ICorridorGameModel corridorGameModel;

    private TopTitileGameModel topTitileGameModel;
    /// <summary>
    /// True while the elevator rests at the ground after an unload; MoveDown clears it, and the
    /// upward unload in ContinueElevatorTrip sets it again.
    /// </summary>
    private bool isElevatorComplete = true;

    private BFF.Messenger messenger;

    private readonly float moveDistance = 2.68f;

    private int corridorCount;

    /// <summary>
    /// Floor reached on the current trip, 0 at the ground; it is compared with corridorCount to
    /// decide when to turn back.
    /// </summary>
    private int moveCount;

    private float elevatorAccelerate = 1;

    private bool isElevatorGoingUp;

    private bool isElevatorHaveManager;

    private bool isCarHaveManager;

    /// <summary>
    /// Blocks the auto-start in ElevatorHavaManager during construction, so startElevator alone
    /// starts the first trip.
    /// </summary>
    private bool isFirstStartElevator = true;

    private float carAccelerate = 1;

    /// <summary>
    /// Set when the car wants to collect; SendCollectCoinsCar only retries CollectCoins while it is
    /// true, and a successful request clears it.
    /// </summary>
    private bool isWaitAccept;

    /// <summary>
    /// True while the car sits at the ground without a load in progress.
    /// </summary>
    private bool isCarComplete;

    public GameModel(Messenger messenger)
    {
        this.messenger = messenger;
        MessengerSubscribe(messenger);
        // Created first, because its constructor sets TopTitileGameModel.Instance, which
        // ElevatorGameModel.UpGrade reads.
        topTitileGameModel = new TopTitileGameModel(messenger);
        corridorGameModel = new CorridorGameModel(messenger);
        corridorGameModel.SetCallback(AddCash);

        elevatorGameModel = new ElevatorGameModel(messenger, ElevatorUpdateAccelerate, ElevatorHavaManager);
        // Called only after the field is assigned, because the manager refresh calls back into
        // ElevatorHavaManager, which reads elevatorGameModel.
        elevatorGameModel.StartElevatorManager();

        groundGameModel = new GroundGameModel(messenger);
        // The ground calls back when its store goes from empty to non-empty, so a waiting car can
        // collect.
        groundGameModel.GroundRequestCallback(SendCollectCoinsCar);

        carGameModel = new CarGameModel(messenger, CarUpdateAccelerate, CarHavaManager);
        carGameModel.StartCarMannager();

        corridorCount = corridorGameModel.InitCorridor();

        startElevator();

        // Before the novice flow is done, the car is started by the msg.start.car.move message
        // instead.
        if (PlayerPrefsUtil.GetBool("msg.game.novice.complete", false))
        {
            StartCar();
        }

        // From here on, a manager refresh may start an idle elevator on its own.
        isFirstStartElevator = false;

        if (PlayerPrefsUtil.GetBool("msg.game.novice.complete", false))
        {
            messenger.Post("msg.coincenter.respone.idleincome", topTitileGameModel.getData().IdleCoins);
            UmengManager.SendEvent("MainPage_IdleAwardDialog_Viewed", null, null);
        }
    }

    /// <summary>
    /// Runs on every elevator manager refresh. It restarts an idle elevator when a manager is
    /// present and sets the elevator's idle-income share to its yield speed, or to 0 without a
    /// manager.
    /// </summary>
    private void ElevatorHavaManager(bool b)
    {
        isElevatorHaveManager = b;
        //添加经理后启动
        if (isElevatorHaveManager && isElevatorComplete && !isFirstStartElevator)//在操作完全停止后， 后续有继续启动
        {
            InitMoveDown(elevatorAccelerate);
        }
        if (isElevatorHaveManager)
        {
            topTitileGameModel.CaculateElevatorIndleIncome(elevatorGameModel.GetElevatorYieldSpeed());
        }
        else
        {
            topTitileGameModel.CaculateElevatorIndleIncome(0);
        }
    }

    private void ElevatorUpdateAccelerate(float f)
    {
        elevatorAccelerate = f;
    }

    private void MessengerSubscribe(Messenger messenger)
    {
        this.messenger = messenger;
        messenger.Subscribe<int>("msg.request.upgrade", Upgrade);
        messenger.Subscribe<bool>("msg.request.mine", AddMine);
        messenger.Subscribe<bool>("msg.request.unlock.barrier", UnlockBarrier);

        messenger.Subscribe<bool>("msg.elevator.on.click", AddOnClickElevatorListener);

        messenger.Subscribe<bool>("msg.car.on.click", AddOnClickCarListener);

        // Hiring and firing share one handler, because the sub-model reads the current manager
        // again either way.
        messenger.Subscribe<int>("msg.game.employ.manager", ChangeManager);
        messenger.Subscribe<int>("msg.game.fire.manager", ChangeManager);
        messenger.Subscribe<int>("msg.manager.skill.click", StartSkill);
        messenger.Subscribe<BigDecimal>("msg.coincenter.coin.add", AddSumCoins);

        messenger.Subscribe("msg.start.car.move", NovicceStartCar);
    }

    private void NovicceStartCar()
    {
        StartCar();
    }

    private void ChangeManager(int type)
    {
        switch (type)
        {
            case TYPE_CAR:
                carGameModel.ChangeManager();
                break;
            case TYPE_ELEVATOR:
                elevatorGameModel.ChangeManager();
                break;
            default:
                corridorGameModel.ChangeManager(type);
                break;
        }
    }

    private void StartSkill(int type)
    {
        switch (type)
        {
            case TYPE_CAR:
                carGameModel.StartSkill();
                break;
            case TYPE_ELEVATOR:
                elevatorGameModel.StartSkill();
                break;
            default:
                corridorGameModel.StartSkill(type);
                break;
        }
    }

    private void AddCash(long cash)
    {
        topTitileGameModel.AddCash(cash);
    }

    private void startElevator()
    {
        // Both flags are needed: without a manager the elevator only moves when clicked.
        if (isElevatorHaveManager && isElevatorComplete)
        {
            InitMoveDown(elevatorAccelerate);
        }
    }

    /// <summary>
    /// At the ground a new trip needs a manager; mid-trip the next floor always follows. MoveDown
    /// uses elevatorAccelerate at call time rather than the argument.
    /// </summary>
    private void InitMoveDown(float accelerate)
    {
        if (isElevatorComplete)
        {
            if (isElevatorHaveManager)
            {
                MoveDown(elevatorAccelerate);
            }
        }
        else
        {
            MoveDown(elevatorAccelerate);
        }
    }

    private async UniTask MoveDown(float accelerate)
    {
        // A new trip starts at floor 1's fixed position; later floors step down by moveDistance.
        if (moveCount == 0)
        {
            end = -1.95f;
        }
        else
        {
            end -= moveDistance;
        }
        isElevatorGoingUp = false;
        isElevatorComplete = false;
        moveCount++;
        // The same duration drives the view animation and the delay, so the load step starts when
        // the animation ends; speed 2 halves one floor's time.
        elevatorGameModel.UpdateMoveView(end, ElevatorModel.MOVE_ONE_FLOOR_TIME / accelerate);
        await UniTask.Delay(TimeSpan.FromSeconds(ElevatorModel.MOVE_ONE_FLOOR_TIME / accelerate));
        // The corridor at this floor is asked for up to the elevator's remaining space, and the
        // answer becomes the amount loaded.
        ShowElevatorProgress(corridorGameModel.Inquire(moveCount, elevatorGameModel.ElevatorRemainingSpace()), accelerate);
    }

    private void InitMoveUp(float accelerate)
    {
        end = 1f;
        // MoveUp runs synchronously up to its first await, so it reads moveCount for the duration
        // before the reset below; three floors gives 3 × MOVE_ONE_FLOOR_TIME / elevatorAccelerate.
        MoveUp(accelerate);
        // The elevator is marked as going up before the async return, so ContinueElevatorTrip
        // unloads at the ground.
        moveCount = 0;
        isElevatorGoingUp = true;
    }

    private async UniTask MoveUp(float accelerate)
    {
        elevatorGameModel.UpdateMoveView(end, ElevatorModel.MOVE_ONE_FLOOR_TIME * moveCount / elevatorAccelerate);
        await UniTask.Delay(TimeSpan.FromSeconds(ElevatorModel.MOVE_ONE_FLOOR_TIME * moveCount / elevatorAccelerate));
        // At the ground the whole load is unloaded.
        ShowElevatorProgress(elevatorGameModel.NeedUninstallElevatorCoins(), accelerate);
    }

    private async UniTask ShowElevatorProgress(BigDecimal coins, float accelerate)
    {
        // Waits for the load or unload time computed from the amount, then continues the trip.
        await UniTask.Delay(TimeSpan.FromSeconds(elevatorGameModel.UpdateShowProgressView(coins, accelerate)));
        ContinueElevatorTrip();
    }

    private void ContinueElevatorTrip()
    {
        if (isElevatorGoingUp)
        {
            // The ground receives the whole load, which can trigger the car callback when the
            // ground was empty.
            groundGameModel.AddCoins(elevatorGameModel.UninstallCoin());
            isElevatorComplete = true;
            messenger.Post("msg.ground.addcoin");//地面动画
        }
        else
        {
            // The amount stored by the progress step is added to the elevator, and the corridor is
            // told how much left floor moveCount.
            corridorGameModel.DumpCoins(moveCount, elevatorGameModel.CollectCoinEnd());
        }
        messenger.Post("msg.elevator.load.update", elevatorGameModel.ElevatorLoadState());
        // The elevator goes deeper while floors remain and space is left, otherwise it turns back.
        // With 3 corridors it visits floors 1–3, or turns early when full. After an unload
        // moveCount is 0, so InitMoveDown is tried and proceeds only with a manager.
        if (moveCount < corridorCount && elevatorGameModel.HasFreeSpace())
        {
            InitMoveDown(elevatorAccelerate);
        }
        else
        {
            InitMoveUp(elevatorAccelerate);
        }
    }

    private void AddOnClickElevatorListener(bool obj)
    {
        // A click only starts a trip without a manager and while the elevator is idle.
        if (obj && !isElevatorHaveManager && isElevatorComplete)
        {
            MoveDown(elevatorAccelerate);
        }
    }

    private void StartCar()
    {
        messenger.Post("msg.car.move.first", CAR_MOVE_FIRST_TIME / carAccelerate);
        MoveFirst();
    }

    private async UniTask MoveFirst()
    {
        await UniTask.Delay(TimeSpan.FromSeconds(CAR_MOVE_FIRST_TIME / carAccelerate));

        MoveFirstEnd();
    }

    private void MoveFirstEnd()
    {
        // The car has arrived at the ground; with a manager it tries to collect right away and
        // waits if nothing is there.
        isCarComplete = true;
        if (isCarHaveManager)
        {
            isWaitAccept = true;
            CollectCoins();
        }
    }

    public void CollectCoins()
    {
        //地面需求
        BigDecimal groundCoins = RequestCoinsCollectGround(carGameModel.GetCarCapacity());
        if (groundCoins != 0)
        {
            isWaitAccept = false;
            isCarComplete = false;
            ShowCarProgress(groundCoins);
        }
    }

    private async UniTask ShowCarProgress(BigDecimal coins)
    {
        float carTime = carGameModel.UpdateShowProgressView(coins);
        // A zero load time skips both the progress message and the delay.
        if (carTime / carAccelerate > 0)
        {
            messenger.Post("msg.car.progress.load.time", carTime / carAccelerate);
            await UniTask.Delay(TimeSpan.FromSeconds(carTime / carAccelerate));
        }
        carGameModel.CarLoadCoins(coins);
        // Car and ground are updated together, so the coins move from one to the other.
        groundGameModel.ReduceCoins(coins);
        messenger.Post("msg.car.move.second", CAR_MOVE_SECOND_TIME  / carAccelerate);
        MoveSecond();
    }

    private async UniTask MoveSecond()
    {
        await UniTask.Delay(TimeSpan.FromSeconds(CAR_MOVE_SECOND_TIME / carAccelerate));
        BigDecimal price = carGameModel.UninstallCoins();
        // With the double-income flag set, the delivered amount counts twice.
        if (PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state", false))
        {
            topTitileGameModel.AddSumCoins(price * 2);
        }
        else
        {
            topTitileGameModel.AddSumCoins(price);
        }
        // Each delivery loops back to the trip to the ground.
        messenger.Post("msg.car.move.first", CAR_MOVE_FIRST_TIME / carAccelerate);
        MoveFirst();
    }

    private void CarHavaManager(bool b)
    {
        isCarHaveManager = b;
        // The waiting flag stops a second CollectCoins while the car is already waiting for ground
        // coins.
        if (isCarHaveManager && !isWaitAccept && isCarComplete)
        {
            isWaitAccept = true;
            isCarComplete = false;
            CollectCoins();
        }
        if (isCarHaveManager)
        {
            topTitileGameModel.CaculateCarIndleIncome(carGameModel.GetCarYieldSpeed());
        }
        else
        {
            topTitileGameModel.CaculateCarIndleIncome(0);
        }
    }

    private void CarUpdateAccelerate(float f)
    {
        carAccelerate = f;
        messenger.Post("msg.car.move.accelerate", carAccelerate);
    }

    private void AddOnClickCarListener(bool obj)
    {
        UmengManager.SendEvent("MainPage_MinerSpeedUp_Clicked", null, null);
        // The event is sent on every click; collecting starts only without a manager and while the
        // car is idle.
        if (obj && !isCarHaveManager && isCarComplete)
        {
            isWaitAccept = true;
            CollectCoins();
        }
    }

    private void SendCollectCoinsCar()
    {
        if (isWaitAccept)
        {
            CollectCoins();
        }
    }

    private BigDecimal RequestCoinsCollectGround(BigDecimal loadCoins)
    {
        // The ground's answer is returned as is; 0 when the ground is empty.
        BigDecimal result = groundGameModel.RepoenseCoinsCar(loadCoins);
        if (result != 0)
        {
            return result;
        }
        else
        {
            return 0;
        }
    }

    private void Upgrade(int type)
    {
        switch (type)
        {
            case TYPE_CAR:
                // The payment result decides whether UpGrade changes anything; the returned yield
                // then sets the car's idle-income share.
                BigDecimal carPrice = carGameModel.UpGrade(topTitileGameModel.Upgrade(carGameModel.GetUpGradeNeedCoins()));
                topTitileGameModel.CaculateCarIndleIncome(isCarHaveManager ? carPrice : 0);
                break;
            case TYPE_ELEVATOR:
                BigDecimal price = elevatorGameModel.UpGrade(topTitileGameModel.Upgrade(elevatorGameModel.GetUpGradeNeedCoins()), corridorCount);
                topTitileGameModel.CaculateElevatorIndleIncome(isElevatorHaveManager ? price : 0);

                break;
            default:
                // Corridor miners are only upgraded when the coin payment succeeds.
                if (topTitileGameModel.Upgrade(corridorGameModel.UpgradeNeedCoins(type)))
                {
                    corridorGameModel.UpgradeMiner(type);
                    messenger.Post("msg.coincenter.respone.corridor.result");
                }
                break;
        }

    }

    private void AddMine(bool useCoins)
    {
        if (useCoins)
        {
            if (topTitileGameModel.AddCorridorUpdate(corridorGameModel.AddCorridorNeedCoins()))
            {
                corridorGameModel.CreateCorridor(useCoins);
                // A larger corridorCount lets later trips go one floor deeper, and the elevator
                // yield is recomputed for it.
                corridorCount++;
                BigDecimal corridorPrice = elevatorGameModel.AddCorridor(corridorCount);
                topTitileGameModel.CaculateElevatorIndleIncome(isElevatorHaveManager ? corridorPrice : 0);
                // Only the coin path posts msg.step.mine.
                messenger.Post("msg.step.mine");
            }
        }
        else
        {
            if(topTitileGameModel.AddCorridorCashUpdate( corridorGameModel.AddCorridorNeedCash()))
            {
                corridorGameModel.CreateCorridor(useCoins);
                corridorCount++;
                BigDecimal corridorPrice = elevatorGameModel.AddCorridor(corridorCount);
                topTitileGameModel.CaculateElevatorIndleIncome(isElevatorHaveManager ? corridorPrice : 0);
            }
        }
    }

    private void UnlockBarrier(bool UseCoins)
    {
        // Coins start the barrier unlock, while cash shortens its waiting time.
        if (UseCoins)
        {
            if (topTitileGameModel.AddCorridorUpdate(corridorGameModel.UnlockBarrierNeedCoins()))
            {
                corridorGameModel.StartUnlockBarrier();
            }
        }
        else
        {
            if (topTitileGameModel.AddCorridorCashUpdate( corridorGameModel.UnlockBarrierNeedCash()))
            {
                corridorGameModel.ReduceWaitingTimeByCash();
            }
        }
    }

    private void AddSumCoins(BigDecimal obj)
    {
        topTitileGameModel.AddSumCoins(obj);
    }

    /// <summary>
    /// Each sub-model saves its own data.
    /// </summary>
    public void SaveGameData()
    {
        groundGameModel.SaveModelData();
        carGameModel.SaveModelData();
        elevatorGameModel.SaveModelData();
        corridorGameModel.SaveModelData();
        topTitileGameModel.SaveModelData();
    }
}
