/*
 * Popup for a dropped package that the player claims either with gems or by watching a rewarded
 * ad. Both paths end in deliverRwd, which hides the popup and asks the online drop manager for the
 * package type saved by Init.
 */
using Doozy.Engine.UI;
using UnityEngine;

public class DropPackageUI : MonoBehaviour
{
    private PackageType m_packageType;
    [SerializeField]
    private Doozy.Engine.UI.UIPopup popUp;
    public void Init(string desc, string content, PackageType _type)
    {
        // The third label shows the gem price, read from the same value that OnClickGemGetPackage
        // charges.
        popUp.Data.SetLabelsTexts(new string[] { desc, content, FormulaVariable.instance.dailyDropGemCost.ToString() });
        m_packageType = _type;
    }

    public void OnClickGemGetPackage()
    {
        // Pushed before the balance check, so it counts taps rather than purchases.
        EventPush.PushEvent("Gem_GetDailyDrop");
        if (SaveData.PlayerData.GEMS >= FormulaVariable.instance.dailyDropGemCost)
        {
            SaveData.PlayerData.GEMS -= FormulaVariable.instance.dailyDropGemCost;
            deliverRwd();
        }
        else
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_zuanshibuzu"));
            // SameDayAd2GemTimes counts upward and is zeroed on a new day by GameDontDestroy, so
            // the ad-for-gems offer appears only while today's uses stay below the limit.
            if (SaveData.SameDayAd2GemTimes < FormulaVariable.instance.SameDayAd2GemTimes)
            {
                PopUp.PopOutAd2GEM();
            }
        }
    }

    private void deliverRwd()
    {
        popUp?.Hide();
        MergeAirCraft.OnlineDrop.Instance.DropPackage(m_packageType);
    }

    public void OnClickAdGetPackage()
    {
        EventPush.PushEvent("AD_GetDailyDrop");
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
        // An unfinished ad gives nothing and leaves the popup open.
        if (adFinish)
        {
            deliverRwd();
        }
    }
}
