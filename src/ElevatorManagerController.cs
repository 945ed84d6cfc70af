/*
 * On Awake, attaches a ManagerViewModel to this object and sets its type to -1.
 */
using UnityEngine;

public class ElevatorManagerController : MonoBehaviour
{
    void Awake()
    {
        gameObject.AddComponent<ManagerViewModel>().SetType(-1);
    }
}
