/*
 * Connects the craft shop scroll view to Store. Start waits until GameLoops reports that it has
 * started, then subscribes to the store's price, free-AD and content events and sends the current
 * CraftItemList to the view. After that, any of those events refreshes the view from the list. The
 * button handlers only show or hide the scroll view, and the view's selection index is kept in
 * curStopedIndex.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Collections;

public class StoreUI : MonoBehaviour
{
    public static StoreUI Instance;
    [SerializeField]
    StoreItemUI storeitemUI_prefab;
    [SerializeField] PrivilegeItemUI privilegeItem_prefab;
    [SerializeField] Transform craftStoreItemParent;
    [SerializeField] Sprite whiteSp;
    [SerializeField] Sprite cyanSp;
    /// <summary>
    /// Store.LoadStore assigns Store.Refresh to this static hook.
    /// </summary>
    internal static UnityAction BuyUseCoinComplete;
    public int curStopedIndex;
    List<StoreItemUI> storeitemUILists = new List<StoreItemUI>();
    [SerializeField]
    CraftShopScrollView fancyScrollView;
    [SerializeField]
    Transform originTransform;
    [SerializeField]
    Transform topTransform;
    Color cyanC = new Color(78f / 255f, 196 / 255f, 240f / 255f, 1);

    private void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        // The subscriptions wait until the game loop has started, so no store event reaches this
        // UI before then.
        yield return new WaitUntil(() => GameLoops.Instance.isStarted);
        Store.Instance.OnStorePriceChanged += RefreshCraftItemPrice;
        InitCraftShopView();
        Store.Instance.OnStoreFreeAdCraftChanged += refreshCraftItems;
        Store.Instance.OnContentsRefresh += refreshCraftItems;
    }

    private void InitCraftShopView()
    {
        fancyScrollView.OnSelectionChanged(OnSelectionChanged);
        refreshCraftItems();
    }

    private void OnSelectionChanged(int index)
    {
        Debug.Log("selection has changed" + index);
        curStopedIndex = index;
    }

    public void OnClickStore()
    {
        fancyScrollView.gameObject.SetActive(true);
    }

    private void refreshCraftItems()
    {
        // Sends the store's current list object. Refresh and LoadStore replace that list, and the
        // OnContentsRefresh subscription sends the new one.
        var storeLists = Store.Instance.CraftItemList;
        fancyScrollView.UpdateData(storeLists);
    }

    void OnDisable()
    {
    }

    public void OnClickCraftHouse()
    {
        fancyScrollView.gameObject.SetActive(true);
    }

    public void OnClickPrivilegeHouse()
    {
        fancyScrollView.gameObject.SetActive(false);
    }

    internal void RefreshCraftItemPrice()
    {
        foreach (var item in storeitemUILists)
        {
            item.RefreshPrice();
        }
        // After the rows update their prices, the scroll view is redrawn as well.
        fancyScrollView.RefreshUI();
    }

    public void RefreshItemList()
    {
        refreshCraftItems();
    }
}
