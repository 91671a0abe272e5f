/*
 * Fills the challenge intro screen on Start: it resolves the level being played, shows a localized
 * tip naming its recommended weapon, asks adGetExtraWeapon for a reward weapon, and shows either
 * the "get" or "got" panel. That object must already have Load and InitWeaponSlots run, because
 * the pick needs its generator and the panel choice reads RightSlot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeWeaponUI : MonoBehaviour
{
    [SerializeField] private Image adWeaponIcon;
    [SerializeField] private Text adWeaponName;
    [SerializeField] private Text passLevelTips;

    [SerializeField] private GameObject adGetUIType;
    [SerializeField] private GameObject adGotUIType;

    WeaponInfo adGetWeaponInfo;
    private void Start()
    {
        int levelIndex = DailyChallenge.PlayingSpecialLevelIndex();
        // The resolved global level index is stored in Context for use elsewhere.
        Context.curPlayingChallengeLevel = levelIndex;
        
        string weaponName =(string)KitController.Instance.specialLevels[levelIndex].RecommendWeapon;

        passLevelTips.text = string.Format(
            I2.Loc.LocalizationManager.GetTermTranslation("label_passChallengeTips"),
            weaponName);


        // The weapon is picked once here and kept, so the ad reward later grants exactly the
        // weapon displayed.
        adGetWeaponInfo = GameLoops.Instance.adGetExtraWeapon.GetAdGetWeapon();
        adWeaponIcon.sprite = adGetWeaponInfo.Icon;
        adWeaponName.text = adGetWeaponInfo.ShowName();

        // A non-null right-slot weapon means a reward was already granted, so the "got" panel is
        // shown instead of the ad button.
        var gotRight = GameLoops.Instance.adGetExtraWeapon.RightSlot.GetWeapon() != null;

        adGotUIType.SetActive(gotRight);
        adGetUIType.SetActive(!gotRight);
    }

    public void OnClickStart()
    {
        SaveData.EnteredButton(SaveData.ChallengeButton);
        SceneTransition.Instance.TransformTo("GameScene");
    }

    public void OnClickAdGet()
    {
        EventPush.PushEvent("Click_adChangeRightSlot");

        // The reward video plays only if it is visible; otherwise a localized not-ready tip
        // appears.
        if (Mediation.IsRewardVideoVisible())
            Mediation.ShowRewardVideo(changeRight);
        else
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
    }

    private void changeLeft(bool finish)
    {
        // Grants the displayed weapon through AddExtraWeapon only when the video reports finished,
        // without touching the panels.
        if (finish)
        {
            GameLoops.Instance.adGetExtraWeapon.AddExtraWeapon(adGetWeaponInfo);
        }
    }

    private void changeRight(bool finish)
    {
        if (finish)
        {
            // Panels switch before the grant, matching what Start would choose once the right slot
            // is filled.
            adGetUIType.SetActive(false);
            adGotUIType.SetActive(true);

            GameLoops.Instance.adGetExtraWeapon.AddExtraWeapon(adGetWeaponInfo);
        }
    }
}
