// Stand-in for Joystick Pack's Joystick base and VariableJoystick (src declares the Fixed/Floating/Dynamic variants).
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [SerializeField] private float handleRange = 1;
    [SerializeField] private float deadZone = 0;
    [SerializeField] protected RectTransform background = null;
    [SerializeField] private RectTransform handle = null;
    private RectTransform baseRect = null;
    private Vector2 input = Vector2.zero;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    protected virtual void Start()
    {
        baseRect = GetComponent<RectTransform>();
        if (handle != null) handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    // Input is the pointer's offset from the background centre in background radii (screen = world here).
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 position = background.position;
        Vector2 radius = background.sizeDelta / 2;
        if (radius.x <= 0f || radius.y <= 0f) radius = Vector2.one;
        Vector2 offset = eventData.position - position;
        input = new Vector2(offset.x / radius.x, offset.y / radius.y);
        HandleInput(input.magnitude, input.normalized, radius, null);
        if (handle != null) handle.anchoredPosition = new Vector2(input.x * radius.x, input.y * radius.y) * handleRange;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > deadZone)
        {
            if (magnitude > 1)
                input = normalised;
        }
        else
            input = Vector2.zero;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        if (handle != null) handle.anchoredPosition = Vector2.zero;
    }

    // A screen point as an anchored position in this joystick's rect (anchors at its pivot; screen = world here).
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        return screenPosition - (Vector2)baseRect.position;
    }
}

public class VariableJoystick : Joystick
{
}
