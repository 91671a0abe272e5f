// Stand-in for FancyScrollView (FancyScrollView<TItemData,TContext>, FancyScrollViewCell<TItemData,TContext>, Scroller).
// One cell per item is made from the cell prefab, so every item's cell exists; the scroll position only places them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyScrollView<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        [SerializeField] protected float cellInterval = 0.2f;
        [SerializeField] protected float scrollOffset = 0.5f;
        [SerializeField] protected Transform cellContainer = default;

        readonly List<FancyScrollViewCell<TItemData, TContext>> pool = new List<FancyScrollViewCell<TItemData, TContext>>();
        IList<TItemData> itemsSource = new List<TItemData>();
        float currentPosition;

        protected abstract GameObject CellPrefab { get; }
        protected TContext Context { get; } = new TContext();

        protected virtual void UpdateContents(IList<TItemData> items)
        {
            itemsSource = items;
            Refresh();
        }

        protected virtual void Refresh() { UpdatePosition(currentPosition, true); }

        protected virtual void UpdatePosition(float position) { UpdatePosition(position, false); }

        // A cell sits at scrollOffset + (index - position) * cellInterval in the view's normalised space.
        void UpdatePosition(float position, bool forceRefresh)
        {
            currentPosition = position;
            var parent = cellContainer != null ? cellContainer : transform;
            while (pool.Count < itemsSource.Count)
            {
                var cell = Instantiate(CellPrefab, parent).GetComponent<FancyScrollViewCell<TItemData, TContext>>();
                // Named by item index (CraftCell5 = the sixth item) so a typed `press` can pick one row.
                cell.name = CellPrefab.name + pool.Count;
                cell.Context = Context;
                cell.gameObject.SetActive(false);
                pool.Add(cell);
            }
            for (int i = 0; i < pool.Count; i++)
            {
                var cell = pool[i];
                if (i >= itemsSource.Count)
                {
                    cell.gameObject.SetActive(false);
                    continue;
                }
                if (forceRefresh || cell.Index != i || !cell.gameObject.activeSelf)
                {
                    cell.Index = i;
                    cell.gameObject.SetActive(true);
                    cell.UpdateContent(itemsSource[i]);
                }
                cell.UpdatePosition(scrollOffset + (i - position) * cellInterval);
            }
        }
    }

    public abstract class FancyScrollViewCell<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        internal int Index = -1;
        protected internal TContext Context { get; internal set; }

        public abstract void UpdateContent(TItemData itemData);
        public abstract void UpdatePosition(float position);
    }

    // Keeps the scroll position (in items) and the selected item; JumpTo moves both at once and, as the
    // package does, refuses an index outside the items.
    public class Scroller : MonoBehaviour
    {
        int totalCount;
        Action<float> onValueChanged;
        Action<int> onSelectionChanged;

        public void OnValueChanged(Action<float> callback) { onValueChanged = callback; }
        public void OnSelectionChanged(Action<int> callback) { onSelectionChanged = callback; }
        public void SetTotalCount(int count) { totalCount = count; }

        public void JumpTo(int index)
        {
            if (index < 0 || index > totalCount - 1)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            onSelectionChanged?.Invoke(index);
            onValueChanged?.Invoke(index);
        }
    }
}
