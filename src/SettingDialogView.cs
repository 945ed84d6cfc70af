/*
 * Inspector-set references for the settings dialog's toggle buttons, icons and sprites.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingDialogView : MonoBehaviour
{
	public Button bgmBtn;
	public Button soundBtn;
	public Button privacyBtn;
	public Image bgmForbid;
	public Image soundForbid;
	public Sprite openBg;
	public Sprite closeBg;
}
