/*
 * Inspector references for the idle-income dialog: elapsed time, coin amounts, and the video
 * button with its label.
 */
using System.Numerics;
using BFF;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;

public class IdleIncomeDialogView : MonoBehaviour
{
    public TextMeshProUGUI time;
    public TextMeshProUGUI coin;
    public TextMeshProUGUI doubleCoin;

    public TextMeshProUGUI buttonText;
    public Button showVedio;
}
