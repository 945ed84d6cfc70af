// Stand-in for the frame8 scroll list adapter (frame8.ScrollRectItemsAdapter.Classic, ClassicSample,
// ClassicSRIA): one views holder an item, its root copied from the prefab under the list. Nothing
// scrolls or recycles.
using System.Collections.Generic;
using UnityEngine;

namespace ClassicSample
{
    /// <summary>
    /// Marks the namespace, which the scripts only import.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace ClassicSRIA
{
    /// <summary>
    /// Marks the namespace, which the scripts only import.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace frame8.ScrollRectItemsAdapter
{
    /// <summary>
    /// Marks the namespace, which the scripts only import.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace frame8.ScrollRectItemsAdapter.Classic
{
    public abstract class CAbstractViewsHolder
    {
        public RectTransform root;

        public int ItemIndex { get; set; }

        /// <summary>
        /// Copies the prefab as this item's root and collects its views.
        /// </summary>
        public void Init(RectTransform prefab, int itemIndex, bool root = true, bool setOnClickListener = true)
        {
            GameObject copy = Object.Instantiate(prefab.gameObject);
            this.root = (RectTransform)copy.transform;
            ItemIndex = itemIndex;
            copy.SetActive(true);
            CollectViews();
        }

        public virtual void CollectViews()
        {
        }
    }

    /// <summary>
    /// ResetItems, InsertItems and RemoveItems keep ItemIndex right and update every item.
    /// </summary>
    public abstract class ClassicSRIA<TItemViewsHolder> : MonoBehaviour where TItemViewsHolder : CAbstractViewsHolder
    {
        protected readonly List<TItemViewsHolder> viewsHolders = new List<TItemViewsHolder>();

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);

        protected abstract void UpdateViewsHolder(TItemViewsHolder vh);

        public void ResetItems(int itemsCount, bool contentPanEndEdgeStationary = false)
        {
            RemoveItems(0, viewsHolders.Count, contentPanEndEdgeStationary);
            InsertItems(0, itemsCount, contentPanEndEdgeStationary);
        }

        public void InsertItems(int index, int itemsCount, bool contentPanEndEdgeStationary = false)
        {
            for (int i = 0; i < itemsCount; i++)
            {
                TItemViewsHolder vh = CreateViewsHolder(index + i);
                vh.root.SetParent(transform, false);
                viewsHolders.Insert(index + i, vh);
            }
            Refresh();
        }

        public void RemoveItems(int index, int itemsCount, bool contentPanEndEdgeStationary = false)
        {
            for (int i = 0; i < itemsCount; i++)
            {
                Destroy(viewsHolders[index].root.gameObject);
                viewsHolders.RemoveAt(index);
            }
            Refresh();
        }

        private void Refresh()
        {
            for (int i = 0; i < viewsHolders.Count; i++)
            {
                viewsHolders[i].ItemIndex = i;
                UpdateViewsHolder(viewsHolders[i]);
            }
        }
    }
}
