using UnityEngine;

/// <summary>
/// Empty behaviour, only a marker on the scene object.
/// </summary>
public class ElevatorManagerView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
