/*
 * Holds the promote dialog's progress image, time label and video button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PromoteDialogView : MonoBehaviour
{
	public Image progress;
	public TextMeshProUGUI time;
	public Button showVedio;
}
