/*
 * Holds inspector references to the scene root and the corridor objects. GameSceneController finds
 * this component on the object named "SceneView" and registers it in the scene context.
 */
using BFF;
using UnityEngine;

public class GameSceneView : MonoBehaviour
{
    public GameObject sceneView;
    public GameObject corridors;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Creates a GameObject named "SceneController" with a GameSceneController, but only when no
    /// Instance exists yet.
    /// </summary>
    void InstantiateControllerForDevelop()
    {
        if (GameSceneController.Instance == null)
        {
            GameObject controller = new GameObject();
            controller.name = "SceneController";
            controller.AddComponent<GameSceneController>();
            BFFLog.Debug("GameSceneView inits a GameSceneController instance");
        }
    }
}
