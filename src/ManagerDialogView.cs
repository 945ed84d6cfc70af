using BFF;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using UniRx.Async;

/// <summary>
/// Inspector references for the manager dialog; sprites is indexed by ManagerData.imageId.
/// Manager portraits, indexed by ManagerData.imageId (1 to 9).
/// </summary>
public class ManagerDialogView : MonoBehaviour
{
	public TextMeshProUGUI title;

	public Image curPhoto;

	public TextMeshProUGUI curName;

	public TextMeshProUGUI curLevel;

	public TextMeshProUGUI curDescription;

	public Button cancelBtn;

	public Button recycleBtn;

	public TextMeshProUGUI assignCost;

	public Button assignBtn;

	public GameObject curManagerContent;
	public Sprite[] sprites;
}
