/*
 * Popup offering an ad-paid aircraft level-up. Init stores the caller's callback and fills the
 * before and after icons, levels and names. OnClickFreeLevelUp shows a rewarded ad when one is
 * ready. The ad result is then passed once to the callback, and the popup hides.
 */
using Doozy.Engine.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeADLevelUp : MonoBehaviour
{
    [SerializeField]
    private Image originalIcon;
    [SerializeField]
    private Image afterLevelUpIcon;

    [SerializeField]
    private Text origiLv; [SerializeField] private Text afterLevelUpLv;
    [SerializeField]
    private Text origiName;
    [SerializeField]
    private Text afterLevelUpName;

    /// <summary>
    /// Static, so all instances share one pending callback and Lv, and the latest Init replaces
    /// them.
    /// </summary>
    static System.Action<bool, int> OnAdFreeLvUpComplete;

    [SerializeField]
    private UIPopup popup;
    static int Lv;
    public void Init(int _lv, System.Action<bool, int> lvUpFinished)
    {
        Lv = _lv;
        OnAdFreeLvUpComplete = lvUpFinished;
        int orinalLevel = Lv;
        int afterLevelUpLevel = Lv + 3;
        // Clamp with value equal to min caps only from above, giving min(Lv + 3, CurPlayerMaxLevel
        // - 2). Lv 4 with max 12 gives 7; Lv 8 with max 12 gives 10; Lv 9 with max 10 gives 8.
        afterLevelUpLevel = Mathf.Clamp(afterLevelUpLevel, afterLevelUpLevel, SaveData.PlayerData.CurPlayerMaxLevel - 2);

        init(orinalLevel, afterLevelUpLevel);
    }

    void init(int orinalLevel, int afterLevelUpLevel)
    {
        AirCraftInfo orginalInfo = AirCraftSet.instance.GetInfo(orinalLevel);
        AirCraftInfo afterInfo = AirCraftSet.instance.GetInfo(afterLevelUpLevel);

        originalIcon.sprite = orginalInfo.Icon;
        afterLevelUpIcon.sprite = afterInfo.Icon;

        origiLv.text = string.Format("{0}", orginalInfo.Level);
        origiName.text = string.Format("{0}", orginalInfo.Name);

        afterLevelUpLv.text = string.Format("{0}", afterInfo.Level);
        afterLevelUpName.text = string.Format("{0}", afterInfo.Name);
    }

    public void OnClickFreeLevelUp()
    {
        EventPush.PushEvent("AD_LvUpCraft");
        if (Mediation.IsRewardVideoVisible())
        {
            Mediation.ShowRewardVideo(giveRwd);
        }
        else
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
        }
    }

    private void giveRwd(bool adFinish)
    {
        // This runs for finished and unfinished ads alike. The callback gets the flag plus Store's
        // LastestDropIndexLvUp and is then cleared, so a second call does nothing.
        OnAdFreeLvUpComplete?.Invoke(adFinish, Store.Instance.LastestDropIndexLvUp);
        OnAdFreeLvUpComplete = null;
        popup?.Hide();
    }

    void OnWatchAdFinish(bool finished)
    {
        OnAdFreeLvUpComplete?.Invoke(finished, Store.Instance.LastestDropIndexLvUp);
        OnAdFreeLvUpComplete = null;
        popup?.Hide();
    }

    public void OnClickClose()
    {
    }
}
