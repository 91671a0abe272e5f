/*
 * Drags an aircraft icon under the pointer. StartFollow copies the icon for the seat's level onto
 * an Image, puts it at the seat and sets a flag. While the flag is set, each Update shows the
 * Image and moves it to the pointer. StopFollow clears the flag and sets
 * AirPort.HandleAirCraftIndex to -1, so the next frame hides the Image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AirCraftFollowFinger : Singleton<AirCraftFollowFinger>
{
    [HideInInspector]
    public AirCraftUI originalParent;
    private Vector3 originalPos;
    private bool startFollow = false;
    [SerializeField] FollowFingerAirCraft followFingerPrefab;
    [SerializeField] Image followFingerTmp;
    public UnityEngine.Events.UnityAction OnPlaceAirCraft;
    [SerializeField] Camera worldCamera;
    internal void StartFollow(AirCraftSeatUI parent)
    {
        followFingerTmp.sprite = AirCraftSet.instance.GetInfo(parent.Level).Icon;
        followFingerTmp.transform.position = parent.transform.position;
        startFollow = true;
    }
    void Update()
    {
        if (startFollow)
        {
            // SetActive is called only when the state changes, not on every frame.
            if(!followFingerTmp.gameObject.activeInHierarchy)
            followFingerTmp.gameObject.SetActive(true);
            updateIconPos();
        }
        else
        {
            if (followFingerTmp.gameObject.activeInHierarchy)
                followFingerTmp.gameObject.SetActive(false);
        }
    }
    
    void updateIconPos()
    {
        Vector2 canvasPos;
        // Maps the pointer's screen position to a local point in this object's RectTransform,
        // using worldCamera. TransformPoint then turns that point back into world space for the
        // Image.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, Input.mousePosition, worldCamera, out canvasPos);

        Vector3 worldPos = transform.TransformPoint(canvasPos);
        followFingerTmp.transform.position = worldPos;
    }
    public void StopFollow()
    {
        AirPort.HandleAirCraftIndex = -1;
        startFollow = false;
    }
}
