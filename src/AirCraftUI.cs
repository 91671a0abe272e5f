/*
 * Draws one aircraft. Init copies the name, level and icon from an AirCraftInfo and links the
 * seat. IsPickedUp follows the half-transparent drag look, and the Animator's Open bool and
 * openAnima state tell seats whether the open animation is running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class AirCraftUI : MonoBehaviour
{
    [HideInInspector]
    public int AirCraftIndex;

    [SerializeField] Image icon;
    public Image Icon { get => icon; }

    [SerializeField] Text level;
    public Text LevelText { get => level; }

    AirCraftSeatUI seat;
    public AirCraftSeatUI Seat { get => seat; set => seat = value; }

    [HideInInspector]
    public int Level;

    const float repeatRate = 5f;
    float t = 0;

    Animator m_animator;
    public bool IsPickedUp { get; set ; }


    void Awake()
    {
        // Init reads this Animator, so Init works only after Awake, which Unity runs during
        // Instantiate for an active prefab.
        m_animator = GetComponent<Animator>();

    }

    void Start()
    {
    }

    public void AirCraftUI_Update(float _t)
    {
    }

    public void Init(AirCraftInfo _airCraftInfo, AirCraftSeatUI parent, bool showOpen)
    {
        m_animator.SetBool("Open", showOpen); 
        name = _airCraftInfo.name;
        LevelText.text = string.Format("{0}", _airCraftInfo.Level);
        Level = _airCraftInfo.Level;
        Icon.sprite = _airCraftInfo.Icon;
        Seat = parent;
    }

    internal void Transparentize()
    {
        Icon.color = new Color(1,1,1,0.5f);
        IsPickedUp = true;
    }

    internal void RecoverOpacity()
    {
        Icon.color = new Color(1, 1, 1, 1.0f);
        IsPickedUp = false;
    }

    public void Changed()
    {
        IsPickedUp = false;
    }

    internal Action AnimaEnd;
    public void OpenAnimaEnd()
    {
        // Clears Open so the animation does not restart, then runs AnimaEnd, which SeatIn uses to
        // reset the grid's ShowOpenAnima.
        m_animator.SetBool("Open",false);
        AnimaEnd?.Invoke();
    }

    public bool IsPlayOpen()
    {
        // Checks only layer 0's current state; during a transition that is still the source state.
        return m_animator.GetCurrentAnimatorStateInfo(0).IsName("openAnima");
    }
}
