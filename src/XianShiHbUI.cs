/*
 * Shows a countdown until XSSdkCallback reports the claim as available, refreshed every frame, and
 * opens the claim on click only when it is allowed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XianShiHbUI : MonoBehaviour
{
    [SerializeField] private GameObject countDown = default;
    [SerializeField] private Text timer = default;

    private void Update()
    {
        if (!XSSdkCallback.Instance.IfCanClaimXianShiHb())
        {
            // Seconds are formatted as minutes and seconds, e.g. 125 becomes 02:05.
            TimeSpan span = TimeSpan.FromSeconds(XSSdkCallback.Instance.GetHbCountDownTime());
            timer.text = span.ToString(@"mm\:ss");
        }
        else
        {
            timer.text = "可领取";
        }
    }

    public void OnClickClaim()
    {
        if (XSSdkCallback.Instance.IfCanClaimXianShiHb())
        {
            XSSdkCallback.Instance.OpenXianShiHb();
        }
        else
        {
            PopUp.PopUpTips("倒计时结束可领取");
        }
    }

}
