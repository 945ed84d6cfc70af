using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fields of the car and its panel, for inspector assignment only.
/// </summary>
public class CarView : MonoBehaviour
{
    public GameObject Car;
    public GameObject coin;
    public Button upgrade;
    public Image progress;
    public Slider cashProgressBar;
    public TextMeshProUGUI needCoin;
    public TextMeshProUGUI grade;
    public TextMeshProUGUI carSpeed;
}
