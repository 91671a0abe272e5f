/*
 * Acts as the scene's central loop. Awake publishes the static instance and loads
 * unlocked-aircraft data and the extra-weapon ad state. Start loads each subsystem in a fixed
 * order and then marks the game started. Update ticks those subsystems with the frame's delta
 * time, but only while started. It also stores a real-time timestamp when disabled and checks
 * offline earnings when the application regains focus.
 */
using System;
using System.Globalization;
using UnityEngine;
using MergeAirCraft;
using Doozy.Engine.Nody.Models;
public class GameLoops : MonoBehaviour
{
    private bool LoadAccelerateBuffer;
    public bool isStarted = false;
    public static GameLoops Instance;
    public static int EnterMainSceneTimes = 0;

    public AdGetExtraWeapon adGetExtraWeapon;

    void Awake()
    {
        Instance = this;
        SaveData.LoadHasUnlockedAirCraft();
        adGetExtraWeapon = new AdGetExtraWeapon();
        adGetExtraWeapon.Load();
    }

    private void Start()
    {
        // Seeds the random generator with the whole seconds elapsed between the validated real
        // time and a fixed reference moment, so each launch second gives a different seed.
        Helper.SetRandomSeed((int)(TimeValidator.Instance.GetRealTime() - new DateTime(2018,6,6,6,6,6)).TotalSeconds);
        GridManager.Instance.LoadData();
        UpdateEarn.Instance.LoadEarn();
        DailyDrop.Instance.LoadDrop();
        OnlineDrop.Instance.LoadDrop();
        Store.Instance.LoadStore();
        SignIn.Instance.LoadingRecords();
        WeaponSystem.Instance.Initialized();
        PropSystem.Instacne.Initialize();
        adGetExtraWeapon.InitWeaponSlots();
        AirPort.Instance.Initial();
        StartGame();
        // Each OnGetHigherLevelUpdateData event from the grid refreshes adGetExtraWeapon.
        GridManager.Instance.OnGetHigherLevelUpdateData += refreshChallengeWeaponData;
        // Static counter, so it keeps counting across scene reloads within one run.
        EnterMainSceneTimes++;
    }

    private void refreshChallengeWeaponData()
    {
        adGetExtraWeapon.Refresh();
    }

    void StartGame()
    {
        isStarted = true;
        BufferManager.Instance.LoadBuffer();
    }

    void StopGame()
    {
        isStarted = false;
        GridManager.Instance.RemoveAllListener();
    }

    void Update()
    {
        if (!isStarted)
            return;
        var dt = Time.deltaTime;
        AirPort.Instance.Update_AirPort(dt);
        GridManager.Instance.Update_Grid(dt);
        DailyDrop.Instance.Update_DailyDrop(dt);
        OnlineDrop.Instance.UpdateDrop(dt);
        Store.Instance.UpdateStore(dt);
        UpdateEarn.Instance.UpdateRevenue(dt);
        BufferManager.Instance.CountDownTime(dt);
    }

    private void OnDisable()
    {
        // Invariant culture keeps the saved timestamp string in the same format whatever the
        // device locale.
        SaveData.ExitMergeSceneTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            if (isStarted)
                UpdateEarn.Instance.CheckOfflineAward();
        }

    }
}
