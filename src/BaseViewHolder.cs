/*
 * Row holder for the manager list: CollectViews looks up the row's widgets under root by fixed
 * child paths, and UpdateViews writes a ManagerData's name, level, level colour and description
 * into them. Each path must exist in the row prefab, or the chained GetComponent call fails; the
 * portrait is set by the list, not here.
 */
using BFF;
using ClassicSample;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using frame8.ScrollRectItemsAdapter.Classic;

using UniRx.Async;

public class BaseViewHolder<T> : CAbstractViewsHolder where T : ManagerData
{
    public Image photo;
    public TextMeshProUGUI name;
    public TextMeshProUGUI level;
    public TextMeshProUGUI description;
    public Button employBtn;
    public TextMeshProUGUI employText;
    public Button recycleBtn;

    public override void CollectViews()
    {
        base.CollectViews();

        photo = root.Find("ManagerPhoto").GetComponent<Image>();
        name = root.Find("ManagerName").GetComponent<TextMeshProUGUI>();
        level = root.Find("ManagerLevel").GetComponent<TextMeshProUGUI>();
        description = root.Find("ManagerDescription").GetComponent<TextMeshProUGUI>();
        employBtn = root.Find("EmployBtn").GetComponent<Button>();
        employText = root.Find("EmployBtn/Text").GetComponent<TextMeshProUGUI>();

        recycleBtn = root.Find("RecycleBtn").GetComponent<Button>(); ;
    }

    public virtual void UpdateViews(T data)
    {
        this.name.text = data.name;
        this.level.text = data.level;
        // The recycle button is hidden on every row filled here.
        this.recycleBtn.gameObject.SetActive(false);

        Color color;
        // getLevelColor returns one of three hex colours, falling back to the senior green for an
        // unknown level.
        ColorUtility.TryParseHtmlString(data.getLevelColor(), out color);
        this.level.color = color;
        this.description.text = data.description;

    }
}
