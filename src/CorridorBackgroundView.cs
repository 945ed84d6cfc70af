/*
 * Supplies the tile prefab and sprite table that CorridorBackground indexes.
 */
using UnityEngine;

//巷道的背景显示
public class CorridorBackgroundView : MonoBehaviour
{
    public GameObject barrierLock;
    public Sprite[] backgrounds;
}
