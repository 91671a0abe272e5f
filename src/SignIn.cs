/*
 * Runs a seven-day cycle of gem rewards. LoadingRecords restores the Day list from PlayerPrefs
 * JSON or builds a new one, reads the stamp of the last sign-in and calls CheckTime. On a new day,
 * CheckTime either resets a finished cycle or marks the next unsigned day as chosen.
 * DeliverSignInRwd and DoubleGet record the current time, mark the first unsigned day signed,
 * notify listeners, hand the gem grant to a reward popup and save. LoadingRecords has to run
 * before CheckTime and the reward methods, because they index records.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;
using MergeAirCraft;

public class SignIn : MonoBehaviour
{
    public static SignIn Instance;
    #region 数据
    [Serializable]
    public class Day
    {
        public int dayId;
        public int GemRwd;
        public bool signed;
        public bool choosed;
        public void MarkSigned()
        {
            signed = true;
            choosed = false;
        }
    }
    private List<Day> records = new List<Day>();
    public List<Day> Records => records;
    /// <summary>
    /// Gem reward for each day of the cycle; its length of seven sets how many Day entries are
    /// built.
    /// </summary>
    readonly int[] RwdNum = new int[7] { 20, 30, 30, 70, 50, 50, 100 };
    /// <summary>
    /// PlayerPrefs key that holds the time of the last sign-in as an invariant-culture string.
    /// </summary>
    string SaveData_SignInTimeStamp = "SAVEDATA_SIGNINTIMESTAMP";
    string SignIn_CurDay = "SignIn_CurDay";
    #endregion
    public event Action OnSignIn;
    
    string signInTimeStamp;
    [SerializeField] AudioSource rewardAudio;
    public bool HasSignedToday()
    {
        return todayHasSigned;
    }

    void Awake()
    {
        Instance = this;
    }
    
    public void LoadingRecords()
    {
        // GetString returns an empty string when the key is absent, so the else branch handles a
        // first run.
        if (PlayerPrefs.GetString("SignInRecords") != string.Empty)
        {
            ListContainer<Day> days = JsonTool<Day>.
                DeserializeFromJson(PlayerPrefs.GetString("SignInRecords"));
            for (int i = 0; i < days.dataList.Count; i++)
            {
                records.Add(days.dataList[i]);
            }
        }
        else
        {
            for (int i = 0; i < RwdNum.Length; i++)
            {
                records.Add(new Day() { dayId = i, GemRwd = RwdNum[i], signed = false, choosed = i == 0 });
            }
            // Saving right away means the next load takes the JSON branch.
            SaveSignIn();
        }
        signInTimeStamp = PlayerPrefs.GetString(SaveData_SignInTimeStamp , string.Empty);
        CheckTime();
    }

    private bool todayHasSigned = false;
    public void CheckTime()
    {
        int curYearDay = TimeValidator.Instance.GetRealTime().DayOfYear;
        int curYear = TimeValidator.Instance.GetRealTime().Year;
        int dayRecord = -1;
        int yearRecord = -1;
        if (signInTimeStamp != string.Empty)
        {
            dayRecord = Convert.ToDateTime(signInTimeStamp, CultureInfo.InvariantCulture).DayOfYear;
            yearRecord = Convert.ToDateTime(signInTimeStamp, CultureInfo.InvariantCulture).Year;
        }
        // A new day is any positive step in day of year or in year. For example, a sign-in on day
        // 365 checked on day 1 of the next year gives a negative day difference but a year
        // difference of 1. With no stamp, both records are -1, so any real date counts as new.
        if (curYearDay - dayRecord > 0 || curYear - yearRecord > 0)
        {
            todayHasSigned = false;
            // A finished cycle is replaced by a fresh list instead of moving to another day.
            if (IfAllSigned())
            {
                ReSet();
            }
            else
            {
                int index = getNextDay();
                records[index].choosed = true;
                SaveSignIn();
            }
        }
        else
        {
            todayHasSigned = true;
        }
    }

    void SaveSignIn()
    {
        string json = JsonTool<Day>.SerializeToJson(records);
        PlayerPrefs.SetString("SignInRecords", json);
    }
    public void DeliverSignInRwd()
    {
        todayHasSigned = true;
       
        // Takes the first unsigned day before MarkSigned changes it; the same index picks the gem
        // amount in the callback.
        int signInId = getNextDay();

        signInTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(SaveData_SignInTimeStamp, signInTimeStamp);
        records[signInId].MarkSigned();
        OnSignIn?.Invoke();
        // Gems are added in the callback passed to the popup, not here, while the signed record is
        // saved just below in any case.
        PopUp.PopOutGetRwd(0, 1, () =>
        {
            SaveData.PlayerData.GEMS += RwdNum[signInId];
        }, false);
        SaveSignIn();
        rewardAudio.Play();
    }

    public void DoubleGet()
    {
        todayHasSigned = true;
        int signInId = getNextDay();
        signInTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(SaveData_SignInTimeStamp, signInTimeStamp);
        records[signInId].MarkSigned();
        OnSignIn?.Invoke();
        PopUp.PopOutGetRwd(0, 1, () =>
        {
            // Same steps as DeliverSignInRwd, except the callback grants twice the day's reward
            // and no sound plays.
            SaveData.PlayerData.GEMS += 2 * RwdNum[signInId];
        }, false);
        SaveSignIn();
    }

    internal void CheckOpenSignIn()
    {
        if (!HasSignedToday() && !PopUp.HasPopupInScene())
        {
            PopUp.PopOutInQueue(PopUp.SignIn);
        }
    }

    /// <summary>
    /// Returns the index of the first unsigned day, or 0 when every day is signed or records is
    /// empty.
    /// </summary>
    int getNextDay()
    {
        int index = 0;
        for (int i = 0; i < records.Count; i++)
        {
            if (records[i].signed == false)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    bool IfAllSigned()
    {
        int sum = 0;
        foreach (var day in records)
        {
            if (day.signed)
            {
                sum++;
            }
        }
        // True once seven or more days are signed, which matches the length of RwdNum.
        return sum > 6;
    }
    
    void ReSet()
    {
        // After the key is deleted, reading it back below gives an empty signInTimeStamp, so the
        // next CheckTime treats any date as a new day.
        PlayerPrefs.DeleteKey(SaveData_SignInTimeStamp);
        records = new List<Day>();
            
        for (int i = 0; i < RwdNum.Length; i++)
        {
            records.Add(new Day() { dayId = i, GemRwd = RwdNum[i], signed = false, choosed = i == 0 });
        }
        PlayerPrefs.SetInt(SignIn_CurDay, 0);
        SaveSignIn();
        signInTimeStamp = PlayerPrefs.GetString(SaveData_SignInTimeStamp, string.Empty);
    }
}
