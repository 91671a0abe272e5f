/*
 * Lists craft store items in CraftCell cells that share one ShopCraftScrollViewContext. Awake
 * hooks RefreshUI to the context's click callback, so a purchase in any cell redraws the visible
 * cells. Start waits until the game loop has started, then connects the scroller's position and
 * selection events, jumps near the first gem item and also refreshes on every earn-per-second
 * change. UpdateData loads the items and sets the scroller count to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI;
using Doozy.Engine.UI;
using DG.Tweening;
public class ShopCraftScrollViewContext {
    public Action OnCellClicked;
    /// <summary>
    /// -1 means nothing is selected yet, so the first UpdateSelection call, even with index 0, is
    /// not skipped.
    /// </summary>
    public int SelectedIndex = -1;
}
public class CraftShopScrollView : FancyScrollView<CraftStoreItem , ShopCraftScrollViewContext> {
    [SerializeField]
    Scroller scroller = default;
    [SerializeField]
    GameObject cellPrefab = default;
    Action<int> onSelectionChanged;
    protected override GameObject CellPrefab => cellPrefab;

    void Awake() {
        Context.OnCellClicked += this.RefreshUI;
    }
    IEnumerator Start() {
        //等待游戏管理器
        yield return new WaitUntil(() => GameLoops.Instance.isStarted);
        scroller.OnValueChanged(UpdatePosition);
        scroller.OnSelectionChanged(UpdateSelection);
        Jump2Gem();
        UpdateEarn.Instance.OnEarnChangePerSeconds += this.RefreshUI;
    }
    void OnDestroy() {
        UpdateEarn.Instance.OnEarnChangePerSeconds -= this.RefreshUI;
    }
    void UpdateSelection(int index) {
        // Repeated reports of the same index do nothing, which avoids extra redraws and callbacks.
        if (Context.SelectedIndex == index) {
            return;
        }
        Context.SelectedIndex = index;
        Refresh();
        onSelectionChanged?.Invoke(index);
    }
    /// <summary>
    /// 给ScrollViewHouse写入数据
    /// </summary>
    /// <param name="items"></param>
    public void UpdateData(IList<CraftStoreItem> items) {
        UpdateContents(items);
        //滚动区大小修改
        scroller.SetTotalCount(items.Count);
    }
    public void OnSelectionChanged(Action<int> _selectionChanged) {
        onSelectionChanged = _selectionChanged;
    }
    private void OnEnable() {
        // OnEnable can run before Start; while Store.Instance is absent, the jump is left to
        // Start.
        if (Store.Instance) {
            Jump2Gem();
        }
    }
    private void Jump2Gem() {
        var items = Store.Instance.CraftItemList;
        var isFindGem = false;
        var index = 0;
        for (int i = 0; i < Store.Instance.CraftItemList.Count ; i++) {
            if(Store.Instance.CraftItemList[i].M_SellType == SellType.GEM) {
                isFindGem = true;
                index = i;
                break;
            }

        }
        if (isFindGem) {
            // The jump lands three items before the first gem item, clamped at 0. A gem at index 5
            // jumps to 2, and a gem at index 1 jumps to 0.
            scroller.JumpTo(Mathf.Max(0, index - 3));
        } else {
            // With no gem item, the scroller returns to the index StoreUI has stored.
            scroller.JumpTo(StoreUI.Instance.curStopedIndex);
        }
    }
    public void RefreshUI() {
        Refresh();

    }
}
