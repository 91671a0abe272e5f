/*
 * Controls one tutorial popup step. Update counts down a per-step delay, then lets a click
 * anywhere close the popup and shows the finger hint. When the hide animation finishes, OnClose
 * may mark the step finished and open the next step by name. ShowNextTut then tries again and
 * skips the call if that step is already current. Steps with canClickClose off never count down
 * and never finish the step here.
 */
using Doozy.Engine.UI;
using UnityEngine;

public class TutUI : MonoBehaviour
{
    [SerializeField] private UIPopup uIPopup; //当前PopUp（需要手动赋值）
    [SerializeField] private string      CurPopName; //当前PopUp打开标志（需要手动赋值）
    [SerializeField] private string      NextTut;   //当完成本次教程时，下一次教程文本（需要手动赋值）
    [SerializeField] private float       count;   //文本闪烁秒数间隔（需要手动赋值）
    [SerializeField] private bool        canClickClose;   //是否允许点击空白处关闭（不允许则点击空白处会让tips滞留）
    [SerializeField] private GameObject  tipsClose;   //点击空白处关闭标志（右小角手指那个）

    private void Start()
    {
        // OnClose runs first, so the step is recorded as finished before ShowNextTut checks
        // IsPassed.
        uIPopup.HideBehavior.OnFinished.Event.AddListener(() =>
                                                          {
                                                              OnClose();
                                                              ShowNextTut();
                                                          });
    }

    private void ShowNextTut()
    {
        if (NextTut == string.Empty) //米有下个教程则返回
        {
            return;
        }

        // OnClose may have shown it already; a second Show would hide and rebuild it.
        if (Tutorials.IsPassed(CurPopName) && Tutorials.tutorial != NextTut)
        {
            Tutorials.Instance.Show(NextTut);
        }
    }

    private void OnClose()
    {
        // With click-close off, the next step opens only if this step was marked passed somewhere
        // else.
        if (!canClickClose) {
            return;
        }
        if (uIPopup.HideOnClickAnywhere) //如果可以点空白处关闭
        {
            Tutorials.Instance.Finish(CurPopName); //则关闭
        }

        if (Tutorials.IsPassed(CurPopName) && NextTut != string.Empty) //如果已经通过 && 有下个教程
        {
            Tutorials.Instance.Show(NextTut); //则开启
        }
    }

    private void Update() {
        if (!canClickClose) {
            return;
        }

        // count holds the seconds left, so a value of 2 goes negative after about two seconds of
        // deltaTime. Click-anywhere then turns on once. After that the else branch keeps lowering
        // count, which has no further effect.
        if (count < 0 && !uIPopup.HideOnClickAnywhere)
        {
            uIPopup.HideOnClickAnywhere = true;
            tipsClose?.SetActive(true);
        }
        else
        {
            count -= Time.deltaTime;
        }
    }
}
