/*
 * Shows one wave number and switches between a small and a large framed look for the current wave.
 */
using UnityEngine;
using UnityEngine.UI;

//波次图标UI 预制体
public class WaveIcon : MonoBehaviour
{
    [HideInInspector] public int waveIndex;

    public GameObject bg;
    public Text waveTex;

    public Sprite iconMin;
    public Sprite iconBig;

    private Image frame;

    private void Awake()
    {
        frame = GetComponent<Image>();
    }

    public void SetWave(int _index)
    {
        waveIndex = _index;
        // The number is shown 1-based: index 0 displays 1.
        waveTex.text = (_index + 1).ToString();
    }

    public void SetCurrent(bool _current)
    {
        if (_current) {
            waveTex.fontSize = 71;
            frame.sprite = iconBig;
        } else {
            waveTex.fontSize = 45;
            frame.sprite = iconMin;
        }
        // Resizes the frame to the new sprite so the big and small icons keep their own
        // dimensions.
        frame.SetNativeSize();
        bg.SetActive(_current);
    }
}
