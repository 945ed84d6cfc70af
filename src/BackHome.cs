/*
 * Button handler that quits the application when clicked.
 */
using UnityEngine;

public class BackHome : MonoBehaviour
{

    public void BtnQuit()
    {
        Application.Quit();
    }
}
