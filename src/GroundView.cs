/*
 * Holds the warehouse total text and two GameObjects named red and green.
 */
using TMPro;
using UnityEngine;

public class GroundView : MonoBehaviour
{
    //获得仓库中总钱数的显示组件
    public TextMeshProUGUI text;
    public GameObject red;
    public GameObject green;
}
