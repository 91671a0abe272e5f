/*
 * A countdown overlay for a simulated ad. Update counts countDown down by frame time and shows it
 * as hh:mm:ss, and switches to a fixed prompt once it reaches zero. Close tells the callback from
 * setCallBack whether the countdown finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Ad : MonoBehaviour
{
    [SerializeField]
    Text countDownUI;
    [HideInInspector]
    public float countDown;   
    private RewardVideoComplete deliverADRwd;

    internal void setCallBack(RewardVideoComplete callBack)
    {
        deliverADRwd = callBack;
    }

    void Update()
    {
        // Returning early here stops the countdown, so countDown is never decremented below the
        // first value that is zero or negative.
        if (countDown <= 0)
        {
            countDownUI.text = "关闭广告领取奖励";
            return;
        }

        countDown -= Time.deltaTime;
        // For example, countDown 75.4 is 1 min 15.4 s, which formats as "00:01:15" because the
        // seconds are truncated.
        TimeSpan ts = TimeSpan.FromSeconds(countDown);
        countDownUI.text = ts.ToString(@"hh\:mm\:ss");
    }

    public void Close()
    {
        // The callback gets true only when the timer has run out, and false when the ad is closed
        // early; with no callback set, nothing happens.
        if (countDown <= 0)
        {
            deliverADRwd?.Invoke(true);
        }
        else
        {
            deliverADRwd?.Invoke(false);
        }
    }
}
