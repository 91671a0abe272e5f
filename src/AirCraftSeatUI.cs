/*
 * One cell of the merge board. SeatIn reads a MergeAirCraft.Grid and instantiates either an
 * AirCraftUI or a reward package skin as a child, and RemoveOld destroys that child unless the
 * aircraft is being held or is playing its open animation. The seat's IsEmpty, Level and Type
 * fields mirror the grid it last read. Coin particles react to BufferManager and GridManager
 * events: the Accelerate buffer shortens the coin burst interval, DoubleTimes plays a second
 * effect, and seats not holding an aircraft keep both stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using MergeAirCraft;

public class AirCraftSeatUI : MonoBehaviour
{
    [SerializeField] AirCraftUI AirCraft_Prefab;
    [SerializeField] PackageUI RwdPackage_Prefab;

    AirCraftUI airCraftUI;
    GameObject packageUI;

    /// <summary>
    /// Copied from the grid in SeatIn; RemoveOld does nothing while it is true.
    /// </summary>
    [HideInInspector]
    public bool IsEmpty;

    internal int Level;

    /// <summary>
    /// Position of this seat in the board list, set by each seat-in call and by SetSeatIndex.
    /// </summary>
    [HideInInspector]
    public int IndexInList;

    internal MergeAirCraft.ContentType Type;

    [SerializeField] ParticleSystem earnCoinEffect;
    [SerializeField] ParticleSystem doubleCoinEffect;

    [SerializeField] Animator ringAniamtor;

    void Awake()
    {
    }

    void Start()
    {
        // Both events redraw the effects, since a buffer change or a change of the seat's content
        // can alter what should play.
        BufferManager.Instance.OnBufferChange += refreshEffect;
        GridManager.Instance.OnGridChange += refreshEffect;
        refreshEffect();
        // Stops the coin particles right away rather than waiting for the 0.1 second stop that
        // refreshEffect scheduled.
        StopCoinEffect();
    }

    void SetCoinEffect()
    {          
        if (BufferManager.Instance.HasBuffer(BufferType.Accelerate))
        {
            SetSpeedEffect();
        }
        else
        {
            unLoadSpeedEffect();
        }
            

        if (BufferManager.Instance.HasBuffer(BufferType.DoubleTimes))
        {
            SetDoubleEffect();
        }
        else
        {
            unloadDoubleEffect();
        }
            
    }

    internal void SeatInAirCraft(int contentLevel, int _index)
    {
        IndexInList = _index;
        var t = Instantiate(AirCraft_Prefab, transform);
        t.Init(AirCraftSet.instance.GetInfo(contentLevel), this, false);
        // Sibling slot 1 keeps the aircraft above the seat's first child and below any later ones.
        t.transform.SetSiblingIndex(1);
        airCraftUI = t;
    }

    internal void SetSeatIndex(int i)
    {
        IndexInList = i;
    }

    internal void SeatInPackage(int i ,MergeAirCraft.ContentType type)
    {
        IndexInList = i;
        var t = Instantiate(RwdPackage_Prefab, transform);
        int skinIndex = 0;
        // Skins are Package 0, StorePackage 1, ClickedPackage 2 and Hb 3; any other type keeps 0.
        switch (type)
        {
            case MergeAirCraft.ContentType.Package:
                skinIndex = 0;
                break;
            case MergeAirCraft.ContentType.StorePackage:
                skinIndex = 1;
                break;
            case MergeAirCraft.ContentType.ClickedPackage:
                skinIndex = 2;
                break;
            case MergeAirCraft.ContentType.Hb:
                skinIndex = 3;
                break;
        }
        t.SetSkin(skinIndex);
        packageUI = t.gameObject;
    }

    public AirCraftUI GetCraftInSeat()
    {
        return airCraftUI;
    }

    internal void RemoveOld()
    {
        if ( IsEmpty )
            return;
        if ( Type == MergeAirCraft.ContentType.AirCraft )
        {
            if (airCraftUI)
            {
                // An aircraft that the player is holding, or that is still opening, stays in place
                // so the drag or animation is not cut off.
                bool pickedUp = GetCraftInSeat().IsPickedUp ;
                bool openAnima = GetCraftInSeat().IsPlayOpen();
                if ( !pickedUp && !openAnima)
                {
                    Destroy(airCraftUI.gameObject);
                    airCraftUI = null;
                }
                    
            }
        }
        else 
        {
            if ( packageUI )
            {
                Destroy(packageUI);
                packageUI = null;
            }
        }
    }

    internal void SeatIn( MergeAirCraft.Grid grid, int index)
    {
        // Same guard as RemoveOld: while the current aircraft is held or opening, the seat keeps
        // its old fields and no new child is made.
        if ( airCraftUI )
        {
            if ( airCraftUI.IsPickedUp || airCraftUI.IsPlayOpen() )
            {
                return;
            }
        }
        IndexInList = index;
        // Fields are copied before the HideContent checks, so hidden content still sets Type and
        // Level even though nothing is drawn.
        IsEmpty     = grid.IsEmpty;
        Level       = grid.ContentLevel;
        Type        = grid.M_ContentType;
        switch (grid.M_ContentType)
        {
            case MergeAirCraft.ContentType.AirCraft:
                if (grid.HideContent)
                    return;
                bool showOpen = grid.ShowOpenAnima;
                var t           = Instantiate(AirCraft_Prefab, transform); 
                t.Init(AirCraftSet.instance.GetInfo(grid.ContentLevel), this,showOpen);
                // When the open animation ends, the grid's flag is cleared so a later redraw of
                // this grid does not replay it.
                t.AnimaEnd = ()=>{
                    grid.ShowOpenAnima = false;
                };
                t.transform.SetSiblingIndex(1);
                airCraftUI = t;

                break;
            case MergeAirCraft.ContentType.Package:
                if (grid.HideContent)
                    return;

                var t_package = Instantiate(RwdPackage_Prefab, transform);
                t_package.SetSkin(0); 
                packageUI = t_package.gameObject;
                break;
            case MergeAirCraft.ContentType.StorePackage:
                if (grid.HideContent)  return;
                var t_store_package = Instantiate(RwdPackage_Prefab, transform);
                t_store_package.SetSkin(1);
                packageUI = t_store_package.gameObject;
                break;
            case  MergeAirCraft.ContentType.ClickedPackage:
                if (grid.HideContent)  return;
                var t_Clicked_package = Instantiate(RwdPackage_Prefab, transform); 
                t_Clicked_package.SetSkin(2);
                packageUI = t_Clicked_package.gameObject;
                break;
            case  MergeAirCraft.ContentType.Hb:
                if (grid.HideContent)  return;
                var t_hb = Instantiate(RwdPackage_Prefab, transform); 
                t_hb.SetSkin(3);
                packageUI = t_hb.gameObject;
                break;
            default:
                break;
        }
    }

    void SetDoubleEffect()
    {
        doubleCoinEffect.Play();
    }

    private void SetSpeedEffect()
    {
        var m_em = earnCoinEffect.emission;
        // A burst of 2 particles at time 0 with cycle count 0, which Unity repeats without end. It
        // repeats every 0.3 seconds while Accelerate is active, against 1.2 seconds in
        // unLoadSpeedEffect.
        m_em.SetBurst(0, new ParticleSystem.Burst(0.0F, 2.0f, 0, 0.3f));
    }

    void unloadDoubleEffect()
    {
        doubleCoinEffect.Stop();
    }

    private void unLoadSpeedEffect()
    {
        var m_em = earnCoinEffect.emission;
        m_em.SetBurst(0, new ParticleSystem.Burst(0.0F,  2.0f, 0, 1.2f));
    }

    public void PlayCoinEffect()
    {
        if (Type != MergeAirCraft.ContentType.AirCraft)
        {
            earnCoinEffect.Stop();
            return;
        }
        earnCoinEffect.Play();
        // Stop ends emission after 0.1 seconds, so each call sends out only the burst at time 0
        // while particles already emitted finish.
        Invoke("StopCoinEffect", 0.1f);
    }

    void StopCoinEffect()
    {
        earnCoinEffect.Stop();
    }

    public void ShowEffect(bool v)
    {
        earnCoinEffect.gameObject.SetActive( v );
        doubleCoinEffect.gameObject.SetActive( v ) ;
    }

    void refreshEffect()
    {
        // Seats that do not hold an aircraft never show coin effects.
        if (Type != MergeAirCraft.ContentType.AirCraft)
        {
            earnCoinEffect.Stop(); doubleCoinEffect.Stop();
            return;
        }
        SetCoinEffect();
        Invoke("StopCoinEffect", 0.1f);
    }

    internal void ShowRing()
    {
        // The Animator's "ring" bool drives the highlight; HideRing clears it.
        ringAniamtor.SetBool("ring", true);
    }

    internal void HideRing()
    {
        ringAniamtor.SetBool("ring", false);
    }
}
