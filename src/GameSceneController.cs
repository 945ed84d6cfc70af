/*
 * Builds the game scene at startup and persists its state while it runs. Awake creates a child of
 * the root context holding the scene view, a CommandQueue and a Messenger, and attaches it to this
 * GameObject. Start loads the manager pools, then attaches that context to each scene object
 * before adding its component, so every component's Awake can already read the context. Manager
 * data is saved from a timer callback and again on destroy. The exit time is written every second
 * by a coroutine and once more on destroy.
 */
using BFF;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class GameSceneController : MonoBehaviour
{
    private GameSceneView sceneView;

    private GameModel game;

    private static GameSceneController _instance;
    public static GameSceneController Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// A second instance only logs an error. It still replaces the first as Instance and builds its
    /// own context.
    /// </summary>
    void Awake()
    {
        if (_instance != null)
        {
            BFFLog.Error("A GameSceneController instance has benn instantiated");
        }
        _instance = this;

        Context context = new Context(Context.RootContext());
        ContextGameObjectExtensions.SetContext(gameObject, context);
        // Requires a scene object named "SceneView" that carries GameSceneView; if either is
        // missing, GetComponent or the result is used on null and Awake throws.
        sceneView = GameObject.Find("SceneView").GetComponent<GameSceneView>();
        context.Set<GameSceneView>(sceneView);
        context.Set<CommandQueue>(new CommandQueue());
        context.Set<Messenger>(new Messenger());
    }

    // Use this for initialization
    void Start()
    {
        // Runs first, so the pools hold persisted manager data before any component below is
        // created.
        InitManagerPool();
        Context context = ContextGameObjectExtensions.GetContext(gameObject);
        CreateDialogFactory(context);
        CreateCorridorBottomController(context);
        CreateGoldBackgroundController(context);
        CreateMineFactory(context);
        CreateElevatorFactory(context);
        CreateGroundFactory(context);
        CreateCarFactory(context);
        CreateTopTitleController(context);
        CreateManager(context);
        CreateCarManager(context);
        context.Get<Messenger>().Subscribe("msg.game.end", EndGame);

        BFFLog.Debug("GameSceneController Start Completed");
        // Hands save to ThreadSaveData.loop with 5000 as the interval argument; save's signature
        // matches a System.Timers Elapsed handler. Only manager data is saved this way, while the
        // game model is saved in OnDestroy.
        ThreadSaveData.loop(save, 5000);
        StartCoroutine(SaveExitTimeLoop());
        // The GameModel is created after all components, and OnDestroy calls into it when saving.
        game = new GameModel(context.Get<Messenger>());

      
         // Novice guidance is added only when the completion flag is unset and the native layer
         // reports that it is not in debug mode. The IsDebug check goes through the Android
         // bridge.
         if (!PlayerPrefsUtil.GetBool("msg.game.novice.complete", false) && !NativeCallers.GetInstance().IsDebug())
         {
             gameObject.AddComponent<NoviceGuidanceViewModel>();
         }

         UmengManager.SendEvent("MainPage_Viewed");
    }

    /// <summary>
    /// Only resuming (pause is false) is broadcast; going to the background posts nothing.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            ContextGameObjectExtensions.GetContext(gameObject).Get<Messenger>().Post("msg.application.resume");
        }
    }

    void CreateDialogFactory(Context context)
    {
        GameObject dialogFactory = GameObject.Find("DialogFactory");
        if (dialogFactory == null)
        {
            dialogFactory = new GameObject("DialogFactory");
        }

        // SetContext must come before AddComponent. Adding a component to an active object runs
        // its Awake immediately, and DialogFactory reads the context and its Messenger there.
        dialogFactory.SetContext(context);
        if (dialogFactory.GetComponent<DialogFactory>() == null) dialogFactory.AddComponent<DialogFactory>();
    }

    void CreateMineFactory(Context context)
    {
        GameObject mineFactory = GameObject.Find("MineFactory");
        if (mineFactory == null)
        {
            mineFactory = new GameObject("MineFactory");
        }

        mineFactory.SetContext(context);
        if (mineFactory.GetComponent<CorridorsFactory>() == null) mineFactory.AddComponent<CorridorsFactory>();
    }

    /// <summary>
    /// Unlike the factory helpers, this expects the named object to exist and adds the component
    /// without checking for one already present.
    /// </summary>
    void CreateManager(Context context)
    {
        GameObject manager = GameObject.Find("ElevatorManager");
        manager.SetContext(context);
        manager.AddComponent<ElevatorManagerController>();
    }

    void CreateCarManager(Context context)
    {
        GameObject manager = GameObject.Find("CarManager");
        manager.SetContext(context);
        manager.AddComponent<CarManagerController>();
    }

    void CreateElevatorFactory(Context context)
    {
        GameObject elevatorFactory = null;
        if (elevatorFactory == null)
        {
            elevatorFactory = new GameObject("ElevatorFactory");
        }

        elevatorFactory.SetContext(context);
        if (elevatorFactory.GetComponent<ElevatorFactory>() == null) elevatorFactory.AddComponent<ElevatorViewModels>();
    }

    void CreateGroundFactory(Context context)
    {
        GameObject groundFactory = null;
        if (groundFactory == null)
        {
            groundFactory = new GameObject("GroundFactory");
        }

        groundFactory.SetContext(context);
        if (groundFactory.GetComponent<GroundFactory>() == null) groundFactory.AddComponent<GroundViewModels>();
    }

    void CreateCarFactory(Context context)
    {
        GameObject carFactory = null;
        if (carFactory == null)
        {
            carFactory = new GameObject("CarFactory");
        }

        carFactory.SetContext(context);
        if (carFactory.GetComponent<CarFactory>() == null) carFactory.AddComponent<CarViewModels>();
    }

    void CreateCorridorBottomController(Context context)
    {
        GameObject corridorBottom = GameObject.Find("CorridorBottom");
        corridorBottom.SetContext(context);
        corridorBottom.AddComponent<CorridorBottomController>();
    }

    void CreateGoldBackgroundController(Context context)
    {
        GameObject background = GameObject.Find("CorridorBackground");
        background.SetContext(context);
        background.AddComponent<CorridorBackground>();
    }

    void CreateTopTitleController(Context context)
    {
        GameObject topTile = GameObject.Find("TopTile");
        topTile.SetContext(context);
        topTile.AddComponent<TopTitileViewModels>();
    }

    /// <summary>
    /// A missing XML record or missing lists become empty lists, so each pool's InitPool receives a
    /// non-null list even on the first run.
    /// </summary>
    void InitManagerPool()
    {
        ManagerPersistence persistence = XmlOperationUtil.GetInstance().LoadXML(typeof(ManagerPersistence)) as ManagerPersistence;
        if (persistence == null)
        {
            persistence = new ManagerPersistence();
        }
        if (persistence.minerManagers == null)
        {
            persistence.minerManagers = new List<ManagerData>();
        }
        if (persistence.carManagers == null)
        {
            persistence.carManagers = new List<ManagerData>();
        }
        if (persistence.elevatorManagers == null)
        {
            persistence.elevatorManagers = new List<ManagerData>();
        }

        MineManagerPool.getInstance().InitPool(persistence.minerManagers);
        CarManagerPool.getInstance().InitPool(persistence.carManagers);
        ElevatorManagerPool.getInstance().InitPool(persistence.elevatorManagers);
    }

    private void EndGame()
    {
    }

    /// <summary>
    /// The exit time is written every time. Manager data and game data are saved on this path only
    /// once the novice completion flag is set.
    /// </summary>
    void OnDestroy()
    {
        PlayerPrefsUtil.SetInt("msg.game.exit.time", (int)TimeUtils.ConvertDataTimeToLong(System.DateTime.Now));
        if (PlayerPrefsUtil.GetBool("msg.game.novice.complete", false))
        {
            SaveManagerData();
            game.SaveGameData();
        }
    }

    /// <summary>
    /// Builds a fresh persistence record from the three pools' current lists and writes it through
    /// XmlOperationUtil, the same store InitManagerPool reads from.
    /// </summary>
    private void SaveManagerData()
    {
        ManagerPersistence managerPersistence = new ManagerPersistence();
        managerPersistence.carManagers = CarManagerPool.getInstance().ManagerDatas;
        managerPersistence.elevatorManagers = ElevatorManagerPool.getInstance().ManagerDatas;
        managerPersistence.minerManagers = MineManagerPool.getInstance().ManagerDatas;
        XmlOperationUtil.GetInstance().SaveData(managerPersistence, typeof(ManagerPersistence));
    }

    private void save(object obj, ElapsedEventArgs a)
    {
        SaveManagerData();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Waits 2 seconds, then rewrites the exit time once per second for as long as the scene lives.
    /// The coroutine stops when this object is destroyed.
    /// </summary>
    IEnumerator SaveExitTimeLoop()
    {
        yield return new WaitForSeconds(2);
        // PlayerPrefs take calls from the main thread only, so the exit time is written here
        // rather than on a timer thread.
        while (true)
        {
            saveExitTime(null, null);
            yield return new WaitForSeconds(1);
        }
    }

    private void saveExitTime(object obj, ElapsedEventArgs a)
    {
        PlayerPrefsUtil.SetInt("msg.game.exit.time", (int)TimeUtils.ConvertDataTimeToLong(System.DateTime.Now));
    }
}
