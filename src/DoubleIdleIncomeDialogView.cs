/*
 * Inspector references for the double-income dialog: the plain and doubled amounts and the receive
 * button.
 */
using BFF;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using UniRx.Async;
using TMPro;

public class DoubleIdleIncomeDialogView : MonoBehaviour
{
    public TextMeshProUGUI noDoubleCoins;
    public TextMeshProUGUI toDoubleCoins;
    public Button receive;
}
