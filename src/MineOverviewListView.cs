using System;
using System.Collections.Generic;
using frame8.ScrollRectItemsAdapter.Classic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolling overview of every mine floor with its yield and the manager working there.
/// </summary>
public class MineOverviewListView : ClassicSRIA<MineOverviewViewHolder>
{
	private RectTransform prefab;
	private Sprite[] sprites;
	private Sprite[] skillsprites;
	private IReadOnlyList<CorridorData> datas;
	private MineManagerPool pool;
	private Color color;

	protected override void Awake ()
	{
		base.Awake ();
		// Falls back to the prefab in Resources when none is assigned.
		if (!prefab) {
			GameObject pre = Resources.Load ("Dialog/MineOverviewDialog/MineOverviewDialogItem") as GameObject;
			prefab = pre.GetComponent<RectTransform> ();
		}
		color = new Color ();
		// Fully transparent color that hides the skill icon on floors without a manager.
		color.a = 0.0f;
	}

	protected override void Start ()
	{
		base.Start ();
		datas = CorridorGameModel.Instance.Alldatas ();
		pool = MineManagerPool.getInstance ();
		MineOverviewDialogView view = gameObject.GetComponentInParent<MineOverviewDialogView> ();
		this.sprites = view.sprites;
		this.skillsprites = view.skillsprites;
		// One row per corridor; the total below sums every floor's YieldSpeed, for example 5, 7
		// and 3 give "15/秒".
		ResetItems (datas.Count, false);
		view.sumSpeed.text = CaculateIncome (datas).ToString () + "/秒";
	}

	// it has to create the views holder according to the itemIndex given. We call it "item" here but it has no affiliation with our Model "dataItems" list.
	// In other words, this "item" concerns the holder (which is the visible, mostly prefab-based part) and not the model.
	// When we have "n" visible items, at a specific moment only n CreateViewsHolder() calls will be made; however, after that, if we need to refresh
	// the content, there will be no more CreateViewsHolder() calls. Only UpdateViewsHolder() when deemed necessary by the framework as specific item holders
	// are visible in the viewport
	protected override MineOverviewViewHolder CreateViewsHolder (int itemIndex)
	{
		var instance = new MineOverviewViewHolder ();
		instance.Init (prefab, itemIndex, root: true, setOnClickListener: true);
		return instance;
	}

	//  update a pooled row view. the index was set by the SRIA class when calling this method automatically and you should reflect it in your UI, as well
	protected override void UpdateViewsHolder (MineOverviewViewHolder vh)
	{
		// Rows map by index into the corridor list, and the manager is looked up by that
		// corridor's floor.
		CorridorData data = datas [vh.ItemIndex];
		ManagerData managerData = pool.FindCurManager (data.Floor);
		vh.floor.SetText ("矿层 " + data.Floor + "  等级 " + data.Grade);
		vh.earningsSpeed.SetText (data.YieldSpeed + "/秒");
		// Every text is cleared because holders are reused from other rows.
		if (managerData == null) {
			vh.photo.sprite = sprites [0];
			vh.name.SetText ("未指派主管");
			vh.level.SetText ("");
			vh.effect.SetText ("");
			vh.skill.SetText ("");
			vh.skillImage.color = color;
			return;
		}
		vh.photo.sprite = sprites [managerData.imageId];
		vh.skillImage.color = Color.white;
		vh.name.SetText (managerData.name);
		vh.level.SetText (managerData.level);
		Color levelColor;
		ColorUtility.TryParseHtmlString (managerData.getLevelColor (), out levelColor);
		vh.level.color = levelColor;
		// skillDurtion is in seconds and divided as an integer, so 150 shows as 2 minutes.
		vh.effect.SetText ("效果：" + managerData.skillDurtion / 60 + "分钟");
		vh.skill.SetText (managerData.description);
		// skillType 1 uses the second icon; any other type uses the first.
		int index = managerData.skillType == ManagerData.SKILL_ACCELERATE ? 1 : 0;
		vh.skillImage.sprite = skillsprites [index];
	}

	private BigDecimal CaculateIncome (IReadOnlyList<CorridorData> datas)
	{
		BigDecimal sum = 0;
		for (int i = 0; i < datas.Count; i++) {
			sum += datas [i].YieldSpeed;
		}
		return sum;
	}
}
