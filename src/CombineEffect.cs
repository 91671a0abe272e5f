/*
 * Plays the merge animation for two aircraft of one level. A combine event from the grid manager
 * moves this effect to the chosen seat, fills both halves with the current level's icon and the
 * result with the next level's, and fires the animator. PlayParticleEffect then adds sound and
 * particles and, half a second later, the unlock popup. Refresh and ReleaseLastestRefresh tell
 * CombineAnimaEnd listeners that the animation is over.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CombineEffect : MonoBehaviour
{
    [SerializeField] private Image Left;
    [SerializeField] private Image Right;
    [SerializeField] private Image newCraft;
    [SerializeField] private ParticleSystem mergeEffect;
    private Animator m_animator;
    /// <summary>
    /// Set in Awake, so the last instance to wake wins.
    /// </summary>
    public static CombineEffect Instance;
    private AudioSource m_audioSource;
    public Action CombineAnimaEnd;

    private void Awake()
    {
        Instance = this;
        m_animator = GetComponent<Animator>();
        m_audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // The handler is not removed anywhere in this class.
        MergeAirCraft.GridManager.Instance.OnCombine += PlayerCombineEffect;
    }

    public void PlayerCombineEffect(int selectedIndex,
        int curLevel)
    {
        // The setup is deferred to the end of the current frame before the seat, icons and trigger
        // are applied.
        StartCoroutine(playCombineEffect(() =>
        {
            transform.position = Singleton<AirPort>.Instance.Seats[selectedIndex].transform.position;
            Left.sprite = AirCraftSet.instance.GetInfo(curLevel).Icon;
            Right.sprite = AirCraftSet.instance.GetInfo(curLevel).Icon;
            // Level curLevel + 1 is the merge result, e.g. two level-4 halves show a level-5
            // result.
            newCraft.sprite = AirCraftSet.instance.GetInfo(curLevel + 1).Icon;
            m_animator.SetTrigger("combine");
        }));
    }

    private IEnumerator playCombineEffect(Action action)
    {
        yield return new WaitForEndOfFrame();
        action?.Invoke();
    }

    public void PlayParticleEffect()
    {
        m_audioSource.Play();
        mergeEffect.gameObject.transform.position = this.transform.position;
        mergeEffect.Play();
        // Invoke finds the method by name at runtime, so renaming ShowUnlockNewCraft silently
        // stops the popup.
        this.Invoke("ShowUnlockNewCraft", 0.5f);
    }

    public void Refresh()
    {
        CombineAnimaEnd?.Invoke();
    }

    private void ShowUnlockNewCraft()
    {
        MainUI.Instance.PopOutUnlock();
    }

    public void ReleaseLastestRefresh()
    {
        Refresh();
    }
}
