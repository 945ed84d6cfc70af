/*
 * Holds the overview dialog's total-speed label and its sprite arrays.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MineOverviewDialogView : MonoBehaviour
{
	public TextMeshProUGUI sumSpeed;

	public Sprite[] sprites;
	public Sprite[] skillsprites;
}
