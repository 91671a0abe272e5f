/*
 * Shows a three-second countdown on a tutorial popup, with the text localized and updated once per
 * second. When the countdown ends, the text changes to a localized hint about clicking anywhere. A
 * separate three-second Invoke turns on click-anywhere hiding. Only a close that happens after
 * that point closes the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.UI;

public class TutPopUpUI : MonoBehaviour
{
    const float CountDownT = 3f;
    [SerializeField] Doozy.Engine.UI.UIPopup uiPopup;
    [SerializeField] Text t;
    float t_countDown;

    void Start()
    {
        // This timer is separate from the countdown coroutine, and it uses the same three seconds
        // as CountDownT.
        Invoke("_3SecCanClose", 3f);
        t_countDown = CountDownT;
        t.text = string.Format(LocalizationManager.GetTermTranslation("tut_countDownTime"), t_countDown);//倒数
        StartCoroutine(countDown());
    }

    void _3SecCanClose()
    {
        uiPopup.HideOnClickAnywhere = true;
    }

    public void OnClosed()
    {
        // Hiding the popup before click-anywhere is turned on leaves the tutorial open.
        if (uiPopup.HideOnClickAnywhere)
        {
            Tutorials.Instance.Close();
        }
    }

    IEnumerator countDown()
    {
        while (t_countDown > 0)
        {
            yield return new WaitForSeconds(1);
            // For example, 3 shows 3, 2, 1 and 0 over three seconds before the close hint replaces
            // it.
            t_countDown--;
            t.text = string.Format(LocalizationManager.GetTermTranslation("tut_countDownTime"), t_countDown);//倒数
        }
        t.text = string.Format(LocalizationManager.GetTermTranslation("tut_clickAnyWhereClose"));//空白处关闭
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
