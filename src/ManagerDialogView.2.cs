using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector references for the manager dialog; sprites is indexed by ManagerData.imageId.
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
