/*
 * On wake, attaches a CorridorBottomViewModel to its own game object.
 */
using UnityEngine;

//onshow下面的工具条的通用controller
public class CorridorBottomController : MonoBehaviour
{
    private void Awake()
    {
        gameObject.AddComponent<CorridorBottomViewModel>();
    }
}
