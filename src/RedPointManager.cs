/*
 * Decides which red-dot badges are visible. After GameLoops reports started, Start computes every
 * badge once and subscribes Refresh to seven events from the lottery, sign-in, store, earnings,
 * grid, weapon and level-reward systems, and OnDestroy removes the same seven handlers. Refresh
 * recomputes all badges from current state rather than only the one whose source changed. Each
 * badge is looked up in the serialized list by its RedPointType.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using MergeAirCraft;
using UnityEngine;
using UnityEngine.UI;

public class RedPointManager : MonoBehaviour
{
    [SerializeField] List<RedPointUI> redPoints;
    IEnumerator Start()
    {
        yield return new WaitUntil(() => { return GameLoops.Instance.isStarted; });
        Init();
        DrawLottery.Instance.OnDialChanged += Refresh;
        SignIn.Instance.OnSignIn += Refresh;
        Store.Instance.OnStoreFreeAdCraftChanged += Refresh;
        UpdateEarn.Instance.OnEarnChangePerSeconds += Refresh;
        GridManager.Instance.OnGetHigherLevelRefershUI += Refresh;
        WeaponSystem.Instance.OnSelectWeapon += Refresh;
        LevelRwdScrollView.Instance.GetLevelRwd += Refresh;
    }

    private void Init()
    {
        GetRedPoint(RedPointType.Shop).Show(HasFreeADCraft());
        GetRedPoint(RedPointType.Dial).Show(HasFreeDrawLotterty());
        GetRedPoint(RedPointType.FishTab).Show(HasEnoughAssetBuyFish());
        GetRedPoint(RedPointType.SignIn).Show(HasSignIn());
        GetRedPoint(RedPointType.WeaponSlot1).Show(IfWeaponSlot1ShowRedPoint());
        GetRedPoint(RedPointType.WeaponSlot2).Show(IfWeaponSlot2ShowRedPoint());
        GetRedPoint(RedPointType.LevelRwd).Show(ExsitRewardsNotReceived());
    }

    private bool IfWeaponSlot1ShowRedPoint()
    {
        return WeaponSystem.Instance.HasNoUsedWeapon();
    }
    private bool IfWeaponSlot2ShowRedPoint()
    {
        // Slot 2 also needs the right slot unlocked; slot 1 depends only on there being an unused
        // weapon.
        return WeaponSystem.Instance.IfRightWeaponSlotUnlocked() && WeaponSystem.Instance.HasNoUsedWeapon();
    }

    private bool ExsitRewardsNotReceived() {
        return LevelRwdData.Instance.ExsitNotGetRwd();
    }

    public void Refresh()
    {
        Init();
    }


    private RedPointUI GetRedPoint(RedPointType _type)
    {
        // List.Find returns null when no entry has this type, so every type used in Init needs a
        // RedPointUI in redPoints.
        return redPoints.Find((x) => x.m_RedPoint == _type);
    }



    #region Hide RedPoints
    private bool HasFreeADCraft()
    {
        return Store.Instance.HasFreeAdCraft();
    }
    private bool HasEnoughAssetBuyFish()
    {
        return Store.Instance.HasEnoughAssetsBuyFish();
    }
    private bool HasSignIn()
    {
        // The badge shows while today's sign-in is still pending.
        return !SignIn.Instance.HasSignedToday();
    }
    private bool HasFreeDrawLotterty()
    {
        // The dial badge shows while at least one free draw remains.
        return DrawLottery.Instance.GetRemanetCount() > 0;
    }

    private void OnDestroy() {
        DrawLottery.Instance.OnDialChanged -= Refresh;
        SignIn.Instance.OnSignIn -= Refresh;
        Store.Instance.OnStoreFreeAdCraftChanged -= Refresh;
        UpdateEarn.Instance.OnEarnChangePerSeconds -= Refresh;
        GridManager.Instance.OnGetHigherLevelRefershUI -= Refresh;
        WeaponSystem.Instance.OnSelectWeapon -= Refresh;
        LevelRwdScrollView.Instance.GetLevelRwd -= Refresh;
    }
    #endregion
}
