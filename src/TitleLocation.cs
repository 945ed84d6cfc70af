using UnityEngine;

/// <summary>
/// Stores the screen position of this object at start; Update does nothing.
/// </summary>
public class TitleLocation : MonoBehaviour
{
    private Camera mainCamera;
    Vector3 initPosition;
    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
        // Uses Camera.main directly, not the cached field; both need a camera tagged MainCamera.
        initPosition = World2Screen(Camera.main, this.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    ///屏幕坐标转世界坐标
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    public static Vector3 Screen2World(Camera camera, Vector3 screenPos)
    {
        // The z of screenPos is the distance from the camera; with z of 0 every point maps to the
        // camera position.
        return camera.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    ///世界坐标转换屏幕坐标
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public static Vector3 World2Screen(Camera camera, Vector3 worldPos)
    {
        // The result z is depth from the camera, negative behind it.
        return camera.WorldToScreenPoint(worldPos);
    }
}
