using BFF;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using UniRx.Async;

/// <summary>
/// Manager portraits, indexed by ManagerData.imageId (1 to 9).
/// </summary>
public class ManagerDialogView : MonoBehaviour
{
    public Sprite[] sprites;
}
