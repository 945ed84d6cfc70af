using UnityEngine;

public class CarManagerController : MonoBehaviour
{
    /// <summary>
    /// Type -2 marks the manager view as the car's.
    /// </summary>
    void Awake()
    {
        gameObject.AddComponent<ManagerViewModel>().SetType(-2);
    }
}
