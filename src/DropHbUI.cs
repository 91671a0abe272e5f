/*
 * Drives a floating pickup. After a 0.1-second pause it glides back and forth along local X,
 * mirroring itself at each turn. It destroys itself after exsitTime seconds, or at once when a
 * GetHbFinish event arrives. Tapping it hands off to XSSdkCallback through GiveReward, and
 * disabling it resets the online drop cooldown.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropHbUI : MonoBehaviour
{
    public const int exsitTime = 20;
    [SerializeField] private float endValue = -500f;
    [SerializeField] private float duration = 5f;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        move();
        DestorySelf(DropHbUI.exsitTime);
    }

    private void move()
    {
        // The yoyo loop never ends, and each completed leg flips the sign of scale X while Y and Z
        // are forced to 1.
        transform.DOLocalMoveX(endValue, duration)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.Linear)
            .onStepComplete = () =>
            {
                var scaleX = transform.localScale.x;
                transform.localScale = new Vector3(-1 * scaleX, 1f, 1f);
            };
    }

    private void DestorySelf(float interval)
    {
        if (this.gameObject != null)
        {
            Destroy(this.gameObject, interval);
        }
    }

    public void GiveReward()
    {
        XSSdkCallback.Instance.OpenDropHb();
    }

    private void OnDisable()
    {
        // This runs on every disable, including the one before destruction, so each expiry or
        // pickup restarts the drop cooldown.
        MergeAirCraft.OnlineDrop.Instance.ResetDropHbCd();
        GameEventCenter.RemoveListener<bool, string>(Event_Type.GetHbFinish, onGetHb);
    }

    private void OnEnable()
    {
        GameEventCenter.AddListener<bool, string>(Event_Type.GetHbFinish, onGetHb);
    }

    void onGetHb(bool _get, string configId)
    {
        DestorySelf(0);
    }
}
