using UnityEngine;

/// <summary>
/// 相机: shakes the camera around its resting place.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    [Header("震动时长")]
    [SerializeField]
    private float shakeTime = 0.3f;
    [Header("震动幅度")]
    [SerializeField]
    private float shakeStrength = 0.2f;

    private Vector3 origin;
    private float shakeTimer;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 震屏
    /// </summary>
    public void Shake()
    {
        if (shakeTimer <= 0)
        {
            origin = transform.localPosition;
        }
        shakeTimer = shakeTime;
    }

    private void LateUpdate()
    {
        if (shakeTimer <= 0)
        {
            return;
        }

        // Real time, so the shake also ends while the game is slowed.
        shakeTimer -= Time.unscaledDeltaTime;
        if (shakeTimer > 0)
        {
            Vector2 offset = Helper.InsideUnitCircle() * shakeStrength;
            transform.localPosition = origin + new Vector3(offset.x, offset.y, 0);
        }
        else
        {
            transform.localPosition = origin;
        }
    }
}
