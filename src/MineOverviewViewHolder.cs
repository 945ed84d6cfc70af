using TMPro;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Classic;

// This class represents the visual parts of an item and holds references to its children UI components that need to be accessed
public class MineOverviewViewHolder : CAbstractViewsHolder
{
	public Image photo;
	public TextMeshProUGUI floor;
	public TextMeshProUGUI name;
	public TextMeshProUGUI level;
	public TextMeshProUGUI effect;
	public TextMeshProUGUI skill;
	public TextMeshProUGUI earningsSpeed;
	public Image skillImage;
	// retrieve the references to the children UI views of the prefab instance
	public override void CollectViews ()
	{
		base.CollectViews ();
		photo = root.GetChild (0).GetComponent<Image> ();
		floor = root.GetChild (1).GetComponent<TextMeshProUGUI> ();
		name = root.GetChild (2).GetComponent<TextMeshProUGUI> ();
		level = root.GetChild (3).GetComponent<TextMeshProUGUI> ();

		effect = root.GetChild (4).GetComponent<TextMeshProUGUI> ();
		skill = root.GetChild (5).GetComponent<TextMeshProUGUI> ();
		earningsSpeed = root.GetChild (6).GetComponent<TextMeshProUGUI> ();
		skillImage = root.GetChild (7).GetComponent<Image> ();
	}
}
