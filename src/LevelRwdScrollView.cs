/*
 * Scroll view listing the level rewards. Awake publishes this object as Instance for the cells.
 * Start links the Scroller's position and selection to the view and, once the level reward
 * tutorial is passed, jumps near the first unclaimed reward. OnEnable repeats that jump each time
 * the view is shown again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FancyScrollView;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Horizontal scroll view of the level rewards.
/// FancyScrollView<TItemData, TContext>
/// </summary>
public class LevelRwdScrollView : FancyScrollView<LevelRwdItemData, HouseScrollViewContext>
{
    [SerializeField] Scroller scroller = default;
    [SerializeField] GameObject cellPrefab = default;

    Action<int> onSelectionChanged;
    protected override GameObject CellPrefab => cellPrefab;

    internal bool InitializedFinished;
    public static LevelRwdScrollView Instance;

    public Action GetLevelRwd;

    public void Awake()
    {
        Instance = this;
    }

    bool initialzed = false;
    void Start()
    {
        scroller.OnValueChanged(UpdatePosition);
        scroller.OnSelectionChanged(UpdateSelection);
        scroller.JumpTo(0);

        if ( Tutorials.IsPassed(Tutorials.tutorial_LevelRwd_View) )
        {
            int target = LevelRwdData.Instance.FirstNotGetRwdIndex();
            // Lands two entries before the first unclaimed one so it shows with its neighbours:
            // index 5 gives 3, index 1 gives 0, and 0 gives 0.
            target = Mathf.Clamp(target - 2, 0 , target);
            scroller.JumpTo(target);
        }
        initialzed = true;
    }

    private void OnEnable() {
        // OnEnable runs before Start on first activation, so this flag leaves the first jump to
        // Start.
        if ( initialzed )
        {
            if ( Tutorials.IsPassed(Tutorials.tutorial_LevelRwd_View) )
            {
                int target = LevelRwdData.Instance.FirstNotGetRwdIndex();
                target = Mathf.Clamp(target - 2, 0 , target);
                scroller.JumpTo(target);
            }
        }
    }


    void UpdateSelection(int index)
    {
        // A repeated index skips both the Refresh and the callback.
        if (Context.SelectedIndex == index)
        {
            return;
        }
        Context.SelectedIndex = index;
        Refresh();

        onSelectionChanged?.Invoke(index);
    }

    public void UpdateData(IList<LevelRwdItemData> items)
    {
        UpdateContents(items);
        // Contents are set before the count, so the scroller's range matches the cells.
        scroller.SetTotalCount(items.Count);
        this.InitializedFinished = true;
    }

    public void OnSelectionChanged(Action<int> _selectionChanged)
    {
        onSelectionChanged = _selectionChanged;
    }

    internal void UpdateContent()
    {
        Refresh();
    }

    internal void SetReactive(bool v)
    {
        // Disabling the Scroller component stops it from reacting to drags and updates.
        scroller.enabled = v;
    }

    internal void Jump2(int v)
    {
        scroller.JumpTo(v);
    }
}

/// <summary>
/// Context shared by the scroll view and its cells.
/// </summary>
public class HouseScrollViewContext
{
    /// <summary>
    /// -1 means nothing is selected, so the first selection of any index, 0 included, triggers a
    /// Refresh.
    /// </summary>
    public int SelectedIndex = -1;
}
