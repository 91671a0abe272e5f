/*
 * Animates a Text from the integer it currently shows to newValue over duration using DOTween.
 * Each intermediate integer is written to the text, and the exact final value is forced on
 * completion before onComplete runs.
 */
using UnityEngine.UI;
using System;

public static class MyExtension
{
    // Rewrite Rolling
    public static void Rolling2(this Text text, int newValue, float duration, Action onComplete = null)
    {
        int textValue;
        try
        {
            // Text that is not an integer logs an error and the count starts from 0. For example,
            // "abc" rolling to 50 counts up 0…50.
            textValue = int.Parse(text.text);
        }
        catch (Exception)
        {
            UnityEngine.Debug.LogError("text 不是整数");
            textValue = 0;
        }

        int shownValue = textValue;
        DG.Tweening.DOTween.To(() => shownValue, (x) => shownValue = x, newValue, duration)
            .OnUpdate(() => { text.text = string.Format("{0}", shownValue); })
            .OnComplete(() => { text.text = string.Format("{0}", newValue); onComplete?.Invoke(); });
    }
}
