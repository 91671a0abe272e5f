/*
 * Shows a buff's progress, from 0 to 1, as the fill amount of the Image on the same object,
 * fetched once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffNode : MonoBehaviour
{
    public BuffType type;
    Image frame;

    private void Awake()
    {
        frame = GetComponent<Image>();
    }

    public void UpdateBuff(float _fill)
    {
        frame.fillAmount = _fill;
    }
}
