/*
 * Builds the corridor floors of the game scene from messenger messages. It stacks copies of the
 * corridor prefab taken from GameSceneView downward under the scene view. Each copy shares the
 * game context and gets a CorridorsController holding its CorridorData. Copies come either all at
 * once from the initial list or one at a time as floors are added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BFF;
using EventMsg;
using UnityEngine.SceneManagement;


public class CorridorsFactory : MonoBehaviour
{
    //每一层的高度
    public const float CORRIDORS_HEIGHT = 2.68f;

    /// <summary>
    /// Set in Awake; a second instance logs an error but still replaces the first.
    /// </summary>
    public static CorridorsFactory _instance;

    public static CorridorsFactory Instance { get { return _instance; } }

    private GameObject corridor;

    //场景的显示视图
    private GameSceneView gameSceneView;
    //场景控制器的后代
    private GameObject sceneView;

    private Messenger messenger;

    private BFF.Context gameContext;

    void Awake()
    {
        if (_instance != null)
        {
            BFFLog.Error("A GameSceneController instance has been instantiated");
        }

        _instance = this;
        messenger = ContextGameObjectExtensions.GetContext(gameObject).Get<Messenger>();
        messenger.Subscribe<IReadOnlyList<CorridorData>>("msg.corridors.init.view", InitView);
        messenger.Subscribe<CorridorData>("msg.corridors.add.corridor", AddCorridor);
        gameContext = ContextGameObjectExtensions.GetContext(gameObject);
        gameSceneView = gameContext.Get<GameSceneView>();
        sceneView = gameSceneView.sceneView;
        corridor = gameSceneView.corridors;
    }


    private void InitView(IReadOnlyList<CorridorData> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            var temp = Instantiate(corridor, sceneView.transform);
            temp.name = "corridor" + i;
            temp.SetContext(gameContext);

            var corridorsController = temp.AddComponent<CorridorsController>();
            corridorsController.SetData(datas[i]);
            //创建画廊预设体的层数位置
            var value = temp.transform.localPosition;
            // Floor i sits 2.68 × i below the prefab's own local y; for example, index 2 drops by
            // 5.36.
            value.y -= CORRIDORS_HEIGHT * i;
            temp.transform.localPosition = value;
        }
    }

    public void AddCorridor(CorridorData msg)
    {
        var temp = Instantiate(corridor, sceneView.transform);
        temp.SetContext(gameContext);

        var corridorsController = temp.AddComponent<CorridorsController>();
        corridorsController.SetData(msg);
        var value = temp.transform.localPosition;
        // Floor is counted from 1, so floor 3 drops by 2 × 2.68 = 5.36, the same as index 2 in
        // InitView.
        value.y -= CORRIDORS_HEIGHT * (msg.Floor - 1);
        temp.transform.localPosition = value;
    }
}
