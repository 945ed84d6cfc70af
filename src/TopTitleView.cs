/*
 * Holds the top bar's coin, idle-income and diamond text fields and its settings button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopTitleView : MonoBehaviour
{
    //显示总数的文本框
    public TextMeshProUGUI coin;

    //显示闲置钱数的文本框
    public TextMeshProUGUI idleCoins;

    //显示钻石数量的文本框
    public TextMeshProUGUI cash;
    public Button setting;
}
