/*
 * Builds the aircraft selection screen. Each LevelRwdItemData wraps one AirCraftInfo with its
 * level, combat value, icon and a flat list of the rewards it unlocks. AirCraftHouseUI hands
 * LevelRwdData's list to a scroll view each time the screen is enabled. A scroll selection updates
 * curIndex, and Go2Use writes that index to both the main UI and the saved player data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelRwdItemData  
{
    public int Lv;
    public int BattleV;
    public string Name;
    public Sprite Icon;
    public AirCraftInfo craftInfo;
    public List<IRewardInfo> LvRwdInfoList;

    public LevelRwdItemData(AirCraftInfo _data)
    {
        this.Lv = _data.Level;
        this.Name = _data.Name;
        this.BattleV = _data.CombatValue();
        this.Icon = _data.Icon;
        this.craftInfo = _data;
        LvRwdInfoList = getRwdTable(_data);
    }

    /// <summary>
    /// True only when this level's reward hasn't been claimed and the craft is unlocked, so a
    /// locked craft never reports a pending reward.
    /// </summary>
    internal bool NotGet()
    {
        return !SaveData.PlayerData.IfLevelRwdGot(Lv) && !Locked;
    }

    public bool Locked { get { return craftInfo.IsLocked(); } }

    /// <summary>
    /// Concatenates in a fixed order: power-ups first, then slots, then wingmen. For example, 2
    /// power-ups and 1 slot end up at indexes 0-1 and 2.
    /// </summary>
    List<IRewardInfo> getRwdTable(AirCraftInfo _data)
    {
        List<IRewardInfo> _list = new List<IRewardInfo>();
        var _PowerList = _data.unlockedPowerups;
        var _SlotList = _data.unlockedSlots;
        var _WingmanList = _data.unlockeWingmans;

        for (int i = 0; i < _PowerList.Count; i++)
        {
            _list.Add(_PowerList[i]);
        }

        for (int i = 0; i < _SlotList.Count; i++)
        {
            _list.Add(_SlotList[i]);
        }

        for (int i = 0; i < _WingmanList.Count; i++)
        {
            _list.Add(_WingmanList[i]);
        }

        return _list;

    }
}
public class AirCraftHouseUI : MonoBehaviour
{
    [SerializeField] LevelRwdScrollView fancyScrollView;

    List<AirCraftHouseItemUI> airCraftHousesList = new List<AirCraftHouseItemUI>();
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        Init();
    }

    private void OnDisable()
    {
        foreach (AirCraftHouseItemUI ui in airCraftHousesList)
        {
            Destroy(ui.gameObject);
        }
        airCraftHousesList.Clear();
    }




    int curIndex;

    /// <summary>
    /// Runs on every enable. The callback is registered before the data is pushed, and curIndex
    /// keeps its previous value (0 on first open), so the last selection is applied again.
    /// </summary>
    void Init()
    {
        fancyScrollView.OnSelectionChanged(OnSelectionChanged);

        var data = LevelRwdData.Instance.Data;
        fancyScrollView.UpdateData(data);


        OnSelectionChanged(curIndex);
    }

    public void Go2Use()
    {
        MainUI.Instance.SetCurUsingCraftUI(curIndex);
        SaveData.PlayerData.CurUsingAirCraftIndex = curIndex;
    }

    void OnSelectionChanged(int index)
    {
        Debug.Log("selection has changed" + index);
        curIndex = index;
        // The scroll index is used directly as an index into AirCraftSet's data, so both lists
        // must be in the same order.
        if (AirCraftSet.instance.data[index].IsLocked())
        {
            setLockedStyle();
        }
        else
        {
            setUnlockStyle();
        }


    }

    void setUnlockStyle()
    {

    }

    void setLockedStyle()
    {

    }





}
