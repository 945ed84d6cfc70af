/*
 * Holds a manager panel's skill button, countdown container and text, skill image and sprites.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManagerView : MonoBehaviour
{
    public Button skillBtn;
    public GameObject countDownContent;
    public Image skillImage;

    public TextMeshProUGUI countDownText;
    public Sprite[] sprites;
}
