using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fields of one floor's panel, for inspector assignment only.
/// </summary>
public class CorridorsContentView : MonoBehaviour
{
    public TextMeshProUGUI floor;
    public TextMeshProUGUI grade;
    public TextMeshProUGUI needCoin;
    public TextMeshProUGUI mineCoin;
    public TextMeshProUGUI mineSpeed;
    public Button mineUpgradeBtn;
    public Slider progressBar;
}
