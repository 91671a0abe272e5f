/*
 * Scales the background on Start by how far the camera aspect departs from 9:16. Portrait aspect
 * 0.5 gives ratio 0.889 and scale 1.125, and a wider 0.75 gives 1.333, so the scale is max(ratio,
 * 1/ratio) and never below 1.
 */
using UnityEngine;

public class BGAdapter : MonoBehaviour
{
    private void Start()
    {
        float scrAspect = Camera.main.aspect;
        float defAspect = 9f / 16f;
        float ratio = scrAspect / defAspect;
        if (scrAspect > defAspect)
        {
            transform.localScale = new UnityEngine.Vector2(1, 1) * ratio;
        }
        else
        {
            transform.localScale = new UnityEngine.Vector2(1, 1) / ratio;
        }
    }
}
