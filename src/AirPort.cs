/*
 * Drives the merge grid's on-screen seats: it builds one seat per GridManager grid, turns mouse
 * presses and releases into drag, swap, recycle and package-open requests, and periodically plays
 * coin texts over aircraft. Rather than editing grids itself, it assigns GridManager delegates
 * (checkCombineOrSwap, deleteGrid, openPackage) that return the indices involved. Initial must run
 * first: it creates the seats and subscribes Refresh and the parameterless ShowCanMergeSeat to
 * OnGridChange. The static HandleAirCraftIndex holds the dragged seat's index, with -1 meaning
 * nothing is held. The shared raycast field hit carries the seat or recycle collider from the
 * latest check into the code that reads it.
 */
#region Namespaces

using System.Collections;
using System.Collections.Generic;
using System;
using MergeAirCraft;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using Doozy.Engine.UI;

#endregion

public class AirPort : Singleton<AirPort>
{
    #region static

    /// <summary>
    /// -1 means no aircraft is being dragged; Update_AirPort branches on this value at mouse
    /// release.
    /// </summary>
    static int handleAirCraftIndex = -1;

    static int selectAirCraftIndex = -1;

    /// <summary>
    /// This is the most fly texts picked from one round of candidates in FlyAcionEnqueue.
    /// </summary>
    private const int CountsFlyTextOnece = 5;

    /// <summary>
    /// This is the base number of seconds between coin-text rounds. Update_AirPort divides it by
    /// the Accelerate buffer value plus one.
    /// </summary>
    private readonly float flyTextInterval = 2f;

    #endregion

    #region Fields

    #region UI

    /// <summary>
    /// Popup name looked up through UIPopup.GetPopup in PopUpUnlock.
    /// </summary>
    string UnlockNewAirCraftPopUp = "GetaNewAirCraft";

    #endregion

    [SerializeField] [Header("Resources")]
    GameObject AirCraft_Prefab;

    [SerializeField]
    GameObject Seat_prefab;

    [SerializeField]
    PackageUI package_prefab;

    [SerializeField]
    Transform package_prefabParent;

    [SerializeField]
    ParticleSystem recycleEffect;
    
    [SerializeField]
    private Recycle m_recycle;

    [SerializeField]
    private RectTransform flyTextContainer;

    [SerializeField]
    Transform MainMenuUI;

    [SerializeField]
    private GraphicRaycaster gr;

    /// <summary>
    /// Seats[i] is bound to GridManager.Instance.Grids[i], so list order must match grid order.
    /// </summary>
    public List<AirCraftSeatUI> Seats = new List<AirCraftSeatUI>();

    private AirCraftSeatUI[] airCraftSeats;

    #region Selection

    [SerializeField]
    private Camera uiCamera;

    /// <summary>
    /// Both mouse-over checks write this field, so it holds the hit from whichever check ran last.
    /// </summary>
    private RaycastHit hit;

    /// <summary>
    /// Physics layers tested by checkIfMouseOverSeat.
    /// </summary>
    [SerializeField]
    private LayerMask seat;

    /// <summary>
    /// Physics layers tested by checkIfMouseOverRecycle.
    /// </summary>
    [SerializeField]
    private LayerMask recycle;

    #endregion
    
    #region CoinText

    //persist
    private List<UnityAction> flyTextActions = new List<UnityAction>();

    //performer
    private Queue<UnityAction> genFlyText = new Queue<UnityAction>();

    #endregion

    /// <summary>
    /// Seconds accumulated since the last coin-text round; it is reset to 0 when a round fires.
    /// </summary>
    private float flyText_t;

    /// <summary>
    /// Seat index saved at mouse down; on mouse up it selects the child transform whose aircraft
    /// gets its opacity restored or is marked changed.
    /// </summary>
    private int selectedCurSeatId;

    #endregion

    
    public void SetEffect(bool v)
    {
        // Passes the flag to every seat in Seats.
        foreach (var seatUi in Seats)
        {
            seatUi.ShowEffect(v);
        }
    }

    #region API

    /// <summary>
    /// Set just before the question-box popup opens, so the popup side can read it through
    /// GetCurClickedQuestionBoxLevel.
    /// </summary>
    private int curClickedQuestionBoxLevel;

    public int GetCurClickedQuestionBoxLevel()
    {
        return curClickedQuestionBoxLevel;
    }
    
    /// <summary>
    /// 选择索引
    /// </summary>
    public static int HandleAirCraftIndex
    {
        get { return handleAirCraftIndex; }
        set { handleAirCraftIndex = value; }
    }


    /// <summary>
    /// 选择
    /// </summary>
    public static int SelectAirCraftIndex
    {
        get { return selectAirCraftIndex; }
        set { selectAirCraftIndex = value; }
    }

    #endregion

    #region Common

    void Awake()
    {
    }

    public void Initial()
    {
        // Seats must exist before the subscriptions, because Refresh and ShowCanMergeSeat index
        // into Seats.
        InitAirPort();

        GridManager.Instance.OnGridChange += Refresh;
        GridManager.Instance.OnGridChange += ShowCanMergeSeat;
    }

    private void IfRayCastOnUI()
    {
        // Debug helper that logs every hit from this canvas's GraphicRaycaster at the mouse
        // position.
        PointerEventData eventData = new PointerEventData(null);
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        gr.Raycast(eventData, results);

        for (int i = 0; i < results.Count; i++)
        {
            Debug.LogFormat("<color=red>{0}</color>", results[i]);
        }
    }

    #region Drag'n Drop

    /// <summary>
    /// 拖拽循环
    /// </summary>
    /// <param name="_t"></param>
    public void Update_AirPort(float _t)
    {
        // Input and coin texts are skipped while the pointer is over a UI-tagged graphic, while
        // the new-craft display is up, or during a tutorial once the max level is above 1. So a
        // tutorial at level 1 still allows dragging.
        if (IfRayCastUI() || ((Tutorials.ShowingTutorial && SaveData.PlayerData.CurPlayerMaxLevel >1 ) || Context.showGetNewCraftState))
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A drag starts only on a seat whose type is AirCraft and that currently holds a craft
            // object.
            if (checkIfMouseOverSeat())
            {
                var seat = hit.transform.GetComponent<AirCraftSeatUI>();
                if (seat.Type == ContentType.AirCraft && seat.GetCraftInSeat() != null)
                {
                    // The seat's index is kept in both the static handle and selectedCurSeatId.
                    // The craft turns transparent, and every other seat of the same level shows a
                    // ring.
                    HandleAirCraftIndex = seat.IndexInList;

                    selectedCurSeatId = HandleAirCraftIndex;
                    Singleton<AirCraftFollowFinger>.Instance.StartFollow(seat);
                    seat.GetCraftInSeat().Transparentize();
                    ShowCanMergeSeat(seat.Level, HandleAirCraftIndex);
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            Transform seatGo = null;
            // GenASeat parents each seat to this transform in grid order, so child
            // selectedCurSeatId is the seat pressed last.
            seatGo = transform.GetChild(selectedCurSeatId);
            var aircraft = seatGo.GetComponentInChildren<AirCraftUI>();


            if (HandleAirCraftIndex != -1)
            {
                #region 如果把手里的放进飞机栏

                //被点的座位
                if (checkIfMouseOverSeat())
                {
                    var seat = hit.transform.GetComponent<AirCraftSeatUI>();
                    int lv = seat.Level;
                    int indexInList = seat.IndexInList;
                    if (seat.IndexInList != HandleAirCraftIndex)
                    {
                        // The swap request is posted before Check, and Check's valid flag chooses
                        // between marking the aircraft changed and restoring its opacity.
                        GridChange(HandleAirCraftIndex, seat.IndexInList);
                        bool valid = false;
                        GridManager.Instance.Check(HandleAirCraftIndex, seat.IndexInList, out valid);
                        if (valid)
                        {
                            aircraft?.Changed();
                        }
                        else
                        {
                            aircraft?.RecoverOpacity();
                        }
                    }
                    else
                    {
                        aircraft?.RecoverOpacity();
                    }
                }
                else
                {
                    aircraft?.RecoverOpacity();
                }

                #endregion

                // The recycle check runs after the seat check and overwrites hit. Deletion also
                // requires that the held grid still holds an aircraft and that no tutorial is
                // showing.
                if (checkIfMouseOverRecycle() && GridManager.Instance.Grids[HandleAirCraftIndex].M_ContentType ==
                    ContentType.AirCraft && !Tutorials.ShowingTutorial)
                {
                    Delete(HandleAirCraftIndex);
                    aircraft?.Changed();
                }
            }
            else
            {
                // With nothing held, a release over a package, store package, clicked package or
                // Hb seat opens it, unless its grid hides its content.
                if (checkIfMouseOverSeat())
                {
                    var seat = hit.transform.GetComponent<AirCraftSeatUI>();
                    int indexInList = seat.IndexInList;
                    if (seat.Type == ContentType.Package 
                        || seat.Type == ContentType.StorePackage
                        || seat.Type == ContentType.ClickedPackage
                        || seat.Type == ContentType.Hb)
                    {
                        if (!GridManager.Instance.Grids[indexInList].HideContent)
                        {
                            if (seat.Type == ContentType.ClickedPackage)
                            {
                                // For a question-mark box, the level is stored before the popup
                                // opens so the popup can read it.
                                EventPush.PushEvent("Click_QuestionMark_Box ");
                                var level = seat.Level;
                                curClickedQuestionBoxLevel = level;
                                PopUp.PopUpADGetMoreCraft(level);
                            }
                            
                            if (seat.Type == ContentType.Hb)
                            {
                                var grid =GridManager.Instance.Grids[indexInList];
                                // An Hb seat passes its grid content's hbJsonData to the callback
                                // before the shared open request is set.
                                GartaLioCallback.Instance.OpenZhanWeiHb(grid.GetContent().hbJsonData);
                            }
                            
                            ManullyOpenPackage(indexInList);
                        }
                    }
                }
            }

            // These resets run on every release, whether or not a drag happened.
            Singleton<AirCraftFollowFinger>.Instance.StopFollow();
            HideCanMergeSeat();
            m_recycle.StopAnima();
        }

        flyText_t += Time.deltaTime;

        // With Accelerate value 0 the interval is 2 / 1 = 2 s; with value 1 it is 2 / 2 = 1 s.
        if (flyText_t > flyTextInterval / (BufferManager.Instance.GetBuffer(BufferType.Accelerate).value + 1f))
        {
            FlyAcionEnqueue();
            flyText_t = 0;
        }
    }
    #endregion

    internal void DropPackage(int index, Action onLanded, int spId)
    {
        // The new package is parented under package_prefabParent and receives the grid index,
        // landing callback and spId.
        Instantiate(package_prefab, package_prefabParent).Init(index, onLanded,spId);
    }

    private bool IfRayCastUI()
    {
        // Tags of every EventSystem hit are joined with ";" and searched for "UI", so any tag
        // containing those letters, for example "MainUI", also blocks input.
        bool result = false;
        PointerEventData eventData = new PointerEventData(null);
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();

        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count > 0)
        {
            string name = string.Empty;
            for (int i = 0; i < results.Count; i++)
            {
                var tagKey = results[i].gameObject.tag;
                name += tagKey + ";";
            }

            result = name.Contains("UI");
        }

        return result;
    }

    #region CoinText

    /// <summary>
    /// Each round adds one action per aircraft grid, then moves up to CountsFlyTextOnece of them,
    /// chosen at random, into the play queue. For example, eight aircraft give five texts and the
    /// other three are dropped; three aircraft give all three.
    /// </summary>
    private void FlyAcionEnqueue()
    {
        var amountInAirport = GridManager.Instance.Grids.Count;

        for (int i = 0; i < amountInAirport; i++)
        {
            if (GridManager.Instance.Grids[i].M_ContentType == ContentType.AirCraft)
            {
                AddFlyTextAction(
                    Helper.GetNumForUI(GridManager.Instance.Grids[i].PerCraftActualEarnUI()),
                    i);
            }
        }

        for (int i = 0; i < CountsFlyTextOnece && flyTextActions.Count > 0; i++)
        {
            // Removing the picked action keeps the same one from being chosen twice within a
            // round.
            int index = UnityEngine.Random.Range(0, flyTextActions.Count);
            UnityAction picked = flyTextActions[index];
            if (picked != null)
            {
                genFlyText.Enqueue(() => { picked(); });
                flyTextActions.Remove(picked);
            }
        }
        // Unpicked actions are discarded, so the next round rebuilds its candidates from the
        // current grids.
        flyTextActions.Clear();

        // A new coroutine starts every round, and any still running share the same queue.
        StartCoroutine(popOutFlyText());
    }

    IEnumerator popOutFlyText()
    {
        // One queued text plays every 0.2 s until the queue is empty.
        while (genFlyText.Count > 0)
        {
            genFlyText.Dequeue()();
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void AddFlyTextAction(string coinNum,int index)
    {
        // The coin text and index are captured now, so the amount shown is the one computed when
        // the round was built.
        flyTextActions.Add(() =>
        {
            CreatFlyNum(coinNum,index);
            Seats[index].PlayCoinEffect();
        });
    }

    private void CreatFlyNum(string coinNum,int index)
    {
        // The grid is checked again at play time, because it may have changed during the 0.2 s
        // spacing.
        if (GridManager.Instance.Grids[index].M_ContentType != ContentType.AirCraft)
        {
            return;
        }

        // The seat's world position is projected through uiCamera to screen space, then mapped
        // into flyTextContainer's local space so the text appears over the seat.
        Vector3 g_wpos = transform.TransformPoint(transform.GetChild(index).transform.localPosition);
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(uiCamera, g_wpos);
        Vector2 finalPos = Vector2.zero;
     
        RectTransformUtility.ScreenPointToLocalPointInRectangle(flyTextContainer,pos, uiCamera, out finalPos);
     
        var flytext = Singleton<FlyTextContainer>.Instance.GenFlyTextObject();
        flytext.transform.GetComponent<RectTransform>().localPosition = finalPos;
        flytext.Init(coinNum);
    }

    #endregion

    /// <summary>
    /// 格子里开启礼包动画
    /// </summary>
    /// <param name="indexInList"></param>
    private void ManullyOpenPackage(int indexInList)
    {
        // The delegate sets the grid's open-animation flag each time it is invoked and returns the
        // seat index.
        GridManager.Instance.openPackage = () =>
        {
            GridManager.Instance.Grids[indexInList].ShowOpenAnima = true;

            return indexInList;
        };
    }

    /// <summary>
    /// 格子交换请求
    /// </summary>
    /// <param name="handleIndex"></param>
    /// <param name="targetIndex"></param>
    private void GridChange(int handleIndex, int targetIndex)
    {
        // The captured indices come back as a two-element array: held index first, target index
        // second.
        GridManager.Instance.checkCombineOrSwap = () => { return new int[2] {handleIndex, targetIndex}; };
    }

    /// <summary>
    /// 删除飞机，回收
    /// </summary>
    private void Delete(int index)
    {
        // The delete request is posted through the delegate; the effect and the asset refresh run
        // at once, without waiting for GridManager.
        GridManager.Instance.deleteGrid = () => { return index; };
        var level = GridManager.Instance.Grids[index].ContentLevel;
        Debug.LogFormat("<color=red>{0}</color>", "返还金币");
        recycleEffect.Play();

        //数值显示刷新
        Singleton<PlayerAssetsUI>.Instance.RefreshAsset();
    }

    private void PopUpUnlock(string title, string message)
    {
        // If no popup with that name exists, nothing is shown.
        var getNewAirCraft = UIPopup.GetPopup(UnlockNewAirCraftPopUp);

        if (getNewAirCraft == null)
        {
            return;
        }

        getNewAirCraft.Data.SetButtonsCallbacks(new UnityAction[]
        {
            new UnityAction(() =>
            {
                // Its single button callback hides the same popup.
                if (getNewAirCraft != null)
                {
                    getNewAirCraft.Hide(false);
                }
            }),
        });
        getNewAirCraft.Data.SetLabelsTexts(new string[] {title, message});
        getNewAirCraft.Show(false);
    }

    #region MyMethod

    private bool checkIfMouseOverSeat()
    {
        Vector3 mPos = Input.mousePosition;

        //超出屏幕范围，不检测
        if (mPos.x < 0 || mPos.x >= Screen.width
                       || mPos.y < 0 || mPos.y >= Screen.height)
        {
            return false;
        }

        bool result = false;
        //射线检测 盒子

        Ray ray = uiCamera.ScreenPointToRay(mPos);
        // 可视化射线
        Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red);

        // The ray from uiCamera has unlimited length and only hits colliders on the seat layers;
        // the hit is kept in hit for the caller.
        if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, seat))
        {
            result = true;
        }

        return result;
    }

    private bool checkIfMouseOverRecycle()
    {
        Vector3 mPos = Input.mousePosition;

        //超出屏幕范围，不检测
        if (mPos.x < 0 || mPos.x >= Screen.width
                       || mPos.y < 0 || mPos.y >= Screen.height)
        {
            return false;
        }

        bool result = false;
        //射线检测 盒子

        Ray ray = uiCamera.ScreenPointToRay(mPos);
        // 可视化射线
        Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red);

        // Same test as the seat check, but limited to the recycle layers, and it overwrites hit.
        if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, recycle))
        {
            result = true;
        }

        return result;
    }

    #endregion

    #region Generate

    public void InitAirPort()
    {
        // Old seat contents are removed first, then a new seat is created for every grid.
        Clean();

        generateAirCrafts();
    }

    private void generateAirCrafts()
    {
        var amount = GridManager.Instance.Grids.Count;

        for (int i = 0; i < GridManager.Instance.Grids.Count; i++)
        {
            var go = GenASeat();
            go.gameObject.name = "seat" + i;

            var grid = GridManager.Instance.Grids[i];

            // Each seat copies its grid's empty flag, level and content type before SeatIn binds
            // it to grid i.
            go.IsEmpty = grid.IsEmpty;
            go.Level = grid.ContentLevel;
            go.Type = grid.M_ContentType;
            go.SeatIn(grid, i);

            Seats.Add(go);
        }
    }

    private void Refresh()
    {
        Clean();

        // At most one seat is added per call, and it is named after the last grid index.
        var extraSeat = GridManager.Instance.Grids.Count > Seats.Count;

        if (extraSeat)
        {
            var index = GridManager.Instance.Grids.Count - 1;
            //补充还没生成的座位
            var go = GenASeat();
            go.gameObject.name = "seat" + index;

            go.IsEmpty = true;
            go.Level = 0;
            go.Type = ContentType.Empty;

            Seats.Add(go);
        }

        var allGrids = GridManager.Instance.Grids;

        // Every seat is rebound to its grid, so seat visuals follow the grid state after each
        // change.
        for (int i = 0; i < allGrids.Count; i++)
        {
            Seats[i].SeatIn(allGrids[i], i);
        }
    }

    private void Clean()
    {
        foreach (var seatUi in Seats)
        {
            seatUi.RemoveOld();
        }
    }

    public AirCraftSeatUI GenASeat()
    {
        return Instantiate(Seat_prefab, transform).GetComponent<AirCraftSeatUI>();
    }

    #endregion

    #region ShowCanMergeSeat

    /// <summary>
    /// Called on grid change, this overload reuses the level and seat index stored by the
    /// two-argument overload, so rings come back while a drag is still active.
    /// </summary>
    private void ShowCanMergeSeat()
    {
        if (HandleAirCraftIndex == -1)
        {
            return;
        }

        isShowingRing = true;

        var list = GridManager.Instance.GetSameLevelsIndex(handleLV);

        foreach (var index in list)
        {
            // The seat being dragged never shows its own ring.
            if (index == curSeatIndex)
            {
                continue;
            }

            Seats[index].ShowRing();
        }
    }

    private int handleLV;

    private int curSeatIndex;

    private bool isShowingRing;

    private void ShowCanMergeSeat(int handleLV, int curSeatIndex)
    {
        this.handleLV = handleLV;
        this.curSeatIndex = curSeatIndex;

        isShowingRing = true;
        var list = GridManager.Instance.GetSameLevelsIndex(handleLV);

        foreach (var index in list)
        {
            if (index == curSeatIndex)
            {
                continue;
            }

            Seats[index].ShowRing();
        }
    }

    private void HideCanMergeSeat()
    {
        // Rings are hidden on all seats only when a show call came before; the flag is cleared
        // either way.
        if (isShowingRing)
        {
            for (int i = 0; i < Seats.Count; i++)
            {
                Seats[i].HideRing();
            }
        }

        isShowingRing = false;
    }

    #endregion

    #endregion
}
