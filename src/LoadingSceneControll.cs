/*
 * Controller for the loading scene: it logs when it starts and quits the application when Escape
 * is pressed.
 */
using BFF;
using BFF.UIView;
using UnityEngine;
using UnityEngine.SceneManagement;
using EventDispatch;

public class LoadingSceneControll : MonoBehaviour
{

    void Start()
    {

        BFFLog.Debug("LoadingScene");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
