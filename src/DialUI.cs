/*
 * Spins the prize wheel when DrawLottery raises OnDrawLotteryEnd. It rotates to the drawn segment
 * with an easing-out tween and keeps the panel and back button locked while it turns. When the
 * tween completes it unlocks them and raises OnDeliverRwd, which DrawLottery uses to grant the
 * queued prize.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialUI : MonoBehaviour
{
    [SerializeField] private Animation lightAnimation;
    public int turns;
    public int index;
    DrawLottery drawLottery;
    private readonly float segmentCount = 6f;
    public float duration = 3f;
    private AudioSource rollingAudio;
    public Action OnDeliverRwd;
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private Button backBtn;

    // Start is called before the first frame update
    void Start()
    {
        drawLottery = DrawLottery.Instance;
        rollingAudio = GetComponent<AudioSource>();
        drawLottery.OnDrawLotteryEnd += StartDraw;
    }

    /// <summary>
    /// Matches OnDrawLotteryEnd's signature but ignores the content. The parameter index hides the
    /// public index field.
    /// </summary>
    private void StartDraw(string content="",int index=0)
    {
        lightAnimation.Play();
        rollingAudio.Play();
        m_CanvasGroup.interactable = false;
        backBtn.interactable = false;
        // Six segments give 60 degrees each. For example, index 2 with turns 5 ends at z = -120 -
        // 1800 = -1920. FastBeyond360 makes the tween spin every full turn rather than taking the
        // short way.
        float unitdegree = 360 / segmentCount;
        float degreeOffset = -index * unitdegree;
        Vector3 offsetDegree = new Vector3(0, 0, (degreeOffset-turns*360));
        transform.DOLocalRotate(offsetDegree, duration, RotateMode.FastBeyond360).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            m_CanvasGroup.interactable = true;
            backBtn.interactable = true;
            OnDeliverRwd?.Invoke();
            lightAnimation.Stop();
        });
    }

    private void OnDestroy()
    {
        drawLottery.OnDrawLotteryEnd -= StartDraw;
    }
}
