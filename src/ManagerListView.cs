/*
 * Scroll list of idle managers for one pool, built on ClassicSRIA, where row i shows
 * pool.NoWorkList[i]. Awake loads the row prefab from Resources if none is set; Start gets the
 * messenger and waits for "msg.game.init.manager.dialog", whose int picks the pool (-1 elevator,
 * -2 car, any other the mine pool) and is then passed as the floor to pool calls. After that, fire
 * and add messages for the same type append a row for the newest idle entry, and employing removes
 * the chosen row and, when a manager was replaced, appends one for it, matching how Employ
 * reorders NoWorkList.
 */
using System.Collections.Generic;
using BFF;
using UnityEngine;
using UnityEngine.UI;
using System;

using frame8.ScrollRectItemsAdapter.Classic;
using TMPro;


using UniRx.Async;
using frame8.ScrollRectItemsAdapter;

public class ManagerListView : ClassicSRIA<ManagerViewHolder>
{
    RectTransform prefab;
    private Dictionary<RectTransform, ManagerViewHolder> _MapRootToViewsHolder = new Dictionary<RectTransform, ManagerViewHolder>();

    BaseManagersPool pool;

    Messenger messenger;

    List<IDisposable> subscribeLists = new List<IDisposable>();

    int dialogType;

    Sprite[] sprites;

    protected override void Awake()
    {
        base.Awake();

        if (!prefab)
        {
            GameObject go = Resources.Load("Dialog/ManagerDialog/ManagerDialogItem") as GameObject;
            prefab = go.GetComponent<RectTransform>();
        }
    }

    protected override void Start()
    {
        messenger = gameObject.GetContext().Get<Messenger>();
        subscribeLists.Add(messenger.Subscribe<int>("msg.game.init.manager.dialog", InitListView));
        base.Start();

        // Indexed by imageId, which SetType sets from 1 to 9, so the array needs at least 10
        // entries.
        sprites = gameObject.GetComponentInParent<ManagerDialogView>().sprites;
    }


    private void AddItem(int dialogType)
    {
        if (this.dialogType == dialogType)
        {
            // The new entry is always the last in NoWorkList, so one row is inserted at the last
            // index.
            InsertItems(pool.NoWorkList.Count - 1, 1, false);
        }
    }


    private void InitListView(int dialogType)
    {
        this.dialogType = dialogType;

        subscribeLists.Add(messenger.Subscribe<int>("msg.game.fire.manager", AddItem));
        subscribeLists.Add(messenger.Subscribe<int>("msg.game.add.manager", AddItem));

        if (dialogType == -1)
        {
            pool = ElevatorManagerPool.getInstance();
        }
        else if (dialogType == -2)
        {
            pool = CarManagerPool.getInstance();
        }
        else
        {
            pool = MineManagerPool.getInstance();
        }

        // One row per idle manager in the chosen pool.
        ResetItems(pool.NoWorkList.Count, false);


    }

    protected override ManagerViewHolder CreateViewsHolder(int itemIndex)
    {
        var item = new ManagerViewHolder();
        item.Init(prefab, itemIndex, true, true);
        _MapRootToViewsHolder[item.root] = item;
        return item;
    }

    protected override void UpdateViewsHolder(ManagerViewHolder vh)
    {
        vh.UpdateViews(pool.NoWorkList[vh.ItemIndex]);
        vh.photo.sprite = sprites[pool.NoWorkList[vh.ItemIndex].imageId];
        // Holders are recycled for other indexes, so old click handlers are removed to keep one
        // per button; vh.ItemIndex is read at click time, giving the row's current index.
        vh.employBtn.onClick.RemoveAllListeners();
        vh.employBtn.onClick.AddListener(() => { EmployClick(vh.ItemIndex); });
    }

    public void EmployClick(int choosePosition)
    {
        ManagerData temp = pool.NoWorkList[choosePosition];


        // Checked before Employ, which changes the current manager.
        if (pool.FindCurManager(dialogType) == null)
        {
            pool.Employ(temp, dialogType);
            RemoveItems(choosePosition, 1, false);
        }
        else
        {
            pool.Employ(temp, dialogType);
            // Employ has already removed the entry from NoWorkList, so removing the row keeps
            // counts equal.
            RemoveItems(choosePosition, 1, false);
            // The replaced manager was appended to NoWorkList, so a matching row is added at the
            // end.
            AddItem(dialogType);
        }

        // Posted after the list matches the pool again.
        messenger.Post<int>("msg.game.employ.manager", dialogType);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < subscribeLists.Count; i++)
        {
            subscribeLists[i].Dispose();
        }
    }


}
