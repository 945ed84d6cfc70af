/*
 * Inspector references for the panel below the last corridor, grouped into four alternative states
 * (normal build, locked barrier, waiting barrier, unlocked barrier) that
 * CorridorBottomViewModel.SetStatus switches between.
 */
using BFF;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using UniRx.Async;

public class CorridorBottomView : MonoBehaviour
{
    public GameObject nomalAddMine;
    public Button useCashBtn;
    public Button useCoinBtn;
    public TextMeshProUGUI costCoins;
    public TextMeshProUGUI costCash;

    public Button lockedBarrier;
    public TextMeshProUGUI unLockTitle;
    public TextMeshProUGUI unLockCoins;
    public TextMeshProUGUI unLockTime;

    public GameObject waitingBarrier;
    public Image progressBar;
    public TextMeshProUGUI remainingTime;
    public Button Rewardbtn;
    public TextMeshProUGUI reduceTime;
    public Button cashBtn;
    public TextMeshProUGUI cashText;

    public Button unLockedBarrier;
}
