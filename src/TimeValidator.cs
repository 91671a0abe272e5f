/*
 * Persistent singleton that compares the device clock with a network timestamp and keeps an offset
 * that GetRealTime subtracts. Init creates its object, and Start runs one check through the
 * ValidateTime coroutine. Within five seconds of server time, the offset is zero. A larger gap is
 * averaged across the servers reached and stored. Actions passed to TimeBasedAction before
 * validation are queued and run when a check ends. With SyncTime off, no request is made and
 * IsValidated always reports true.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class TimeValidator : MonoBehaviour
{
    const string ObJ_NAME = "TimeValidator_UNDESTROY_GAMEOBJECT";

    private static TimeValidator _instance;
    public static TimeValidator Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Largest gap, in seconds, still treated as a correct device clock.
    /// </summary>
    const double cheatingOffset = 5;

    private double offsetSeconds;
    public bool IsValidated
    {
        get
        {
            // True when syncing is disabled, or when a check has validated.
            return !GameDontDestroy.instance.SyncTime || validated;
        }
    }

    public double TimeOffset
    {
        get
        {
            return offsetSeconds;
        }
    }

    private bool validated;

    private bool popupActivated;
    static string[] Servers =
    {
        "http://api.m.taobao.com/rest/api3.do?api=mtop.common.getTimestamp"
};

    private Action QueuedEvent;

    public static void Init()
    {
        CreateDelegateObj();
    }

    /// <summary>
    /// Call Init only once and before any TimeValidator exists, since a second call throws.
    /// </summary>
    private static void CreateDelegateObj()
    {
        if (FindObjectOfType<TimeValidator>() == null)
        {
            GameObject newObj = new GameObject(ObJ_NAME);
            newObj.AddComponent<TimeValidator>();
            DontDestroyOnLoad(newObj);
        }
        else
        {
            throw new Exception("Already have RemoteSettings Gameobject");
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        CheckTime();
    }

    public void CheckTime(Action _successAction = null, Action _failAction = null)
    {
        if (GameDontDestroy.instance.SyncTime)
        {
            StartCoroutine(ValidateTime(_successAction,_failAction));
        }
        else
        {
            // IsValidated still returns true here, because SyncTime is off.
            validated = false;
            offsetSeconds = 0;
        }
    }

    /// <summary>
    /// Runs the action now if validated. Otherwise it waits in QueuedEvent until ValidateTime
    /// flushes it.
    /// </summary>
    public void TimeBasedAction(Action _function, bool shouldShowBlocker = true)
    {
        if (IsValidated)
        {
            _function();
        }
        else
        {
            QueuedEvent += _function;
        }
    }

    /// <summary>
    /// Example: a device 120 seconds ahead stores offset 120, so this returns DateTime.Now minus 2
    /// minutes.
    /// </summary>
    public DateTime GetRealTime()
    {
        return DateTime.Now.AddSeconds(-1 * TimeOffset);
    }

    IEnumerator ValidateTime(Action _successAction = null, Action _failAction = null)
    {
        bool connectionSuccess = false;
        float timer = 0;
        int successfulConnections = 0;
        double additiveOffsetSeconds = 0;
        validated = false;
        for (int i = 0; i < Servers.Length; i++)
        {
            timer = 0;
            WWW www = new WWW(Servers[i]);
            bool failed = false;
            while (!www.isDone)
            {
                validated = false;
                // Each server gets about one second of frame time before its request is disposed
                // and counted as failed.
                timer += Time.deltaTime;
                if (timer > 1f)
                {
                    www.Dispose();
                    failed = true;
                    break;
                }

                yield return null;
            }

            if (failed || !string.IsNullOrEmpty(www.error) || www == null)
            {
                Debug.Log("Failed to connect to " + Servers[i]);
                www.Dispose();
            }
            else
            {
                DateTime returnTime = DateTime.Now;

                // The epoch is taken in local time, so the parsed moment is local and is converted
                // to UTC below.
                DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

                try
                {
                    // Expects milliseconds since the epoch at data.t in the JSON. A parse error
                    // resets the state and is rethrown, which ends the coroutine without running
                    // the queued actions.
                    string millis = JsonMapper.ToObject(www.text)["data"]["t"].ToString();
                    returnTime = epoch.AddMilliseconds(Convert.ToDouble(millis));
                }
                catch (Exception e)
                {
                    offsetSeconds = 0;
                    validated = false;
                    Debug.Log("validated failed");
                    throw;
                }
                finally
                {
                    www.Dispose();
                }

                returnTime = returnTime.ToUniversalTime();

                DateTime deviceTime = DateTime.UtcNow;


                TimeSpan timeDifference = deviceTime - returnTime;

                // Signed gap: positive when the device clock is ahead, so GetRealTime corrects
                // either way.
                var offset = (float)timeDifference.TotalSeconds;

                // Within tolerance, the clock counts as correct. The offset is zeroed, the success
                // action and queued actions run, and the coroutine stops.
                if (Mathf.Abs(offset) <= cheatingOffset)
                {
                    Debug.Log(deviceTime);
                    Debug.Log(returnTime);
                    if (_successAction != null)
                    {
                        _successAction();
                    }

                    offsetSeconds = 0;
                    validated = true;

                    if (QueuedEvent != null)
                    {
                        QueuedEvent();
                        QueuedEvent = null;
                    }

                    if (popupActivated)
                        popupActivated = false;


                    yield break;
                }

                // Only servers that answered outside tolerance add to the average.
                additiveOffsetSeconds += offset;
                successfulConnections++;

                connectionSuccess = true;
            }
        }
        if (connectionSuccess)
        {
            if (_failAction != null)
            {
                _failAction();
            }
            // Mean offset. One server 30 seconds behind the device gives offsetSeconds 30.
            offsetSeconds = additiveOffsetSeconds / (double)successfulConnections;
            validated = true;
            if (QueuedEvent != null)
            {
                QueuedEvent();
                QueuedEvent = null;
            }

            if (popupActivated)
                popupActivated = false;

            Debug.Log("Time Offset = " + offsetSeconds);
        }
        else
        {
            // No server was reached. The success action still runs with offset 0, but validated
            // stays false, so IsValidated stays false while SyncTime is on.
            if (_successAction != null)
            {
                _successAction();
            }
            offsetSeconds = 0;
            if (QueuedEvent != null)
            {
                QueuedEvent();
                QueuedEvent = null;
            }

            if (popupActivated)
                popupActivated = false;


        }

        // Final flush, so queued actions run on every path that reaches the end.
        if (QueuedEvent != null)
        {
            QueuedEvent();
            QueuedEvent = null;
        }

        if (popupActivated)
            popupActivated = false;
    }
}
