using System.Collections.Generic;
using UnityEngine;
using BFF;

/// <summary>
/// 用于加载LoadingScene
/// </summary>
public class AppInitController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        //设置游戏帧率
        Application.targetFrameRate = 60;

        // 添加需要加载的场景以及prefab
        Dictionary<string, System.Type> sceneControllers = new Dictionary<string, System.Type>();
        // InitScene has no controller type; LoadingScene is the scene passed to the loader as the
        // loading scene.
        sceneControllers.Add("InitScene", null);
        sceneControllers.Add("LoadingScene", typeof(LoadingSceneControll));
        sceneControllers.Add("GameScene", typeof(GameSceneController));
        
        // 初始化场景管理器
        SceneLoader.SetSceneControllers(sceneControllers,"LoadingScene");
	}

    // Update is called once per frame
    void Update()
    {
        // Back key (Escape on Android) quits the app immediately from this scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
