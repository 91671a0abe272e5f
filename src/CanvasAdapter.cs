/*
 * On Awake, makes the CanvasScaler match height when the camera is wider than 9:16, and match
 * width otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasAdapter : MonoBehaviour
{
    private void Awake()
    {
        if (Camera.main.aspect > 9f/16f)
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
    }
}
