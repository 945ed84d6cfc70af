/*
 * Holds the toast's text label for ToastController.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToastView : MonoBehaviour
{
	public TextMeshProUGUI toastText;
}
