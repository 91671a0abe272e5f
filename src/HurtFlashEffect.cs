/*
 * Tints this object's SpriteRenderer from two countdowns, a short hit flash and a slow. The flash
 * colour wins while both run. Flash and Slow set their timer and repaint at once. Update counts
 * both timers down by the frame time and repaints until both reach zero, which leaves the sprite
 * white.
 */
using UnityEngine;

/// <summary>
/// 受伤闪烁: tints the sprite of this object briefly when hit, and while slowed.
/// </summary>
public class HurtFlashEffect : MonoBehaviour
{
    [Header("闪烁颜色")]
    [SerializeField]
    private Color flashColor = new Color(1f, 0.4f, 0.4f);
    [Header("闪烁时长")]
    [SerializeField]
    private float flashDuration = 0.1f;
    [Header("减速颜色")]
    [SerializeField]
    private Color slowColor = new Color(0.5f, 0.8f, 1f);

    private SpriteRenderer sr;
    private float flashTimer;
    private float slowTimer;

    /// <summary>
    /// 受伤闪烁
    /// </summary>
    public void Flash()
    {
        flashTimer = flashDuration;
        ApplyColor();
    }

    /// <summary>
    /// 减速变色
    /// </summary>
    public void Slow(float _time)
    {
        // Replaces rather than extends the time: a 1 second slow during a 3 second one leaves 1
        // second.
        slowTimer = _time;
        ApplyColor();
    }

    private void Update()
    {
        // Once both timers are spent, Update stops repainting, so colours set elsewhere are left
        // alone.
        if (flashTimer <= 0 && slowTimer <= 0)
        {
            return;
        }

        flashTimer -= Time.deltaTime;
        slowTimer -= Time.deltaTime;
        ApplyColor();
    }

    private void ApplyColor()
    {
        // The renderer is looked up on first use; an object without one is never tinted.
        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
            if (sr == null)
            {
                return;
            }
        }

        if (flashTimer > 0)
        {
            sr.color = flashColor;
        }
        else if (slowTimer > 0)
        {
            sr.color = slowColor;
        }
        else
        {
            sr.color = Color.white;
        }
    }
}
