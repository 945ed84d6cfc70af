/*
 * On Awake, attaches a TopTileViewModel to this object; its OnStart looks for TopTitleView on this
 * same object.
 */
using UnityEngine;

public class TopTitleContoller : MonoBehaviour
{
    void Awake()
    {
        gameObject.AddComponent<TopTileViewModel>();
    }
}
