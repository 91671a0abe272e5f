/*
 * Runs the privilege ("benefit fish") panel and is reachable through the static Instance. Start
 * does nothing until the player's max level reaches the aquarium unlock level. Once it does, Start
 * creates one PrivilegeItemUI per store privilege item, fills the info board texts and scrolls the
 * list to the bottom. RefreshPrivilegeHouse reloads the store's items and hands each one to its
 * existing UI by index. The panel also toggles an info board animation, pops floating coin text,
 * and in Show/Hide swaps the main canvas alpha and the AirPort effect.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FishUI : MonoBehaviour {
    #region ANIMATORHASH
    static class AnimatorHash {
        public static readonly int open = Animator.StringToHash("show");
        public static readonly int close = Animator.StringToHash("hide");
        public static readonly int clickOne = Animator.StringToHash("clickOne");
    }
    #endregion
    public static FishUI Instance;
    [SerializeField]
    CanvasGroup mainUICanvas;
    [SerializeField]
    ScrollRect rect;
    [SerializeField]
    Animator infoBoard;
    [SerializeField]
    Text[] boardInfo;
    [SerializeField]
    GameObject touchTips;
    [SerializeField]
    PrivilegeItemUI privilegeItem_prefab;
    [SerializeField]
    Transform parent;
    List<PrivilegeItemUI> itemUI = new List<PrivilegeItemUI>();
    /// <summary>
    /// -1 means closed and 1 means open; OnClickBoard flips the sign, and OnDisable resets it so
    /// the board starts closed the next time the panel is shown.
    /// </summary>
    private int boardState = -1;
    void Awake() {
        Instance = this;
    }

    void Start() {
        // When this returns early, itemUI stays empty and the refresh loop in
        // RefreshPrivilegeHouse has nothing to update.
        if (SaveData.PlayerData.CurPlayerMaxLevel < FormulaVariable.instance.unlockAquariumLevel)
            return;
        generateListUI();
        setBoardInfo();
        // In ScrollRect's normalized space, (0,0) is the bottom-left corner.
        rect.normalizedPosition = new Vector2(0, 0);//滑动条滑到底
    }
    /// <summary>
    /// 获得store 特权道具列表Count
    /// </summary>
    void generateListUI() {
        for (int i = 0; i < Store.Instance.PrivilegeItemList.Count; i++) {
            PrivilegeItemUI itemui = Instantiate(privilegeItem_prefab, parent);
            itemui.Init(Store.Instance.PrivilegeItemList[i]);
            itemUI.Add(itemui);

        }
    }
    public void RefreshPrivilegeHouse() {
        Store.Instance.ReLoadPrivilegeItem();
        setBoardInfo();
        for (int i = 0; i < itemUI.Count; i++) {
            // UI items and data are paired by index, so after ReLoadPrivilegeItem the list must
            // keep the same order and hold at least itemUI.Count entries.
            itemUI[i].RefreshInfo(Store.Instance.PrivilegeItemList[i]);
        }
    }
    public void OnClickBoard() {
        boardState *= -1;
        if (boardState == 1) {
            infoBoard.SetTrigger(AnimatorHash.open);
        } else {
            infoBoard.SetTrigger(AnimatorHash.close);
        }
    }
    private void setBoardInfo() {
        // The loop follows the number of board texts and reads data[i], so the privilege list
        // needs at least that many entries.
        int num = boardInfo.Length;
        List<BenefitFish> data = Store.Instance.PrivilegeItemList;
        for (int i = 0; i < num; i++) {
            Text item = boardInfo[i];
            BenefitFish fish = data[i];
            item.gameObject.SetActive(fish.sellTimes > 0);
            // valueTotal is a fraction; 0.15 becomes 15 in the Desc format string. Lines for items
            // never bought are hidden.
            item.text = string.Format(fish.Desc, Mathf.RoundToInt(100 * fish.valueTotal));
        }

    }

    private void OnDisable() {
        boardState = -1;
    }


    public void Show() {
        // While this panel shows, the main UI is made transparent and the AirPort effect is
        // switched off; Hide reverses both.
        mainUICanvas.alpha = 0;
        Singleton<AirPort>.Instance.SetEffect(false);
    }
    public void ShowTouchTips(bool _isShow) {
        touchTips.SetActive(_isShow);
    }
    public void ShowCoin(Vector2 _position, string _str) {
        // The popup comes from the object pool and is handed back in OnComplete, once its
        // animation ends.
        GameObject coinPlus = ObjectPoolMgr.Instance.Alloc("CoinPlus", _position, Quaternion.identity);
        var coinRect = coinPlus.GetComponent<RectTransform>();
        coinRect.parent = transform.GetComponent<RectTransform>();
        coinRect.localScale = Vector3.one;
        coinPlus.GetComponent<Text>().text = _str;
        coinPlus.GetComponent<Text>().color = new Color(0.9622642f, 0.7846285f, 0f, 1f);
        var seq = DOTween.Sequence();
        // Join runs the fade at the same time as the move, so the text rises 200 units and fades
        // out over the same second.
        seq.Append(coinPlus.transform.DOBlendableLocalMoveBy(Vector3.up * 200, 1f));
        seq.Join(coinPlus.GetComponent<Text>().DOFade(0, 1f));
        seq.OnComplete(() => {
            ObjectPoolMgr.Instance.Recycle(coinPlus);
        });
    }
    public void Hide() {
        mainUICanvas.alpha = 1;
        Singleton<AirPort>.Instance.SetEffect(true);
        infoBoard.SetBool(AnimatorHash.close, true);

    }
}
