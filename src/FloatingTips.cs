/*
 * Makes its object appear one second after Show and disappear t seconds after Show, both through
 * name-based Invoke.
 */
using UnityEngine;

public class FloatingTips : MonoBehaviour
{
    public float t;

    public void Show()
    {
        Invoke("show", 1f);
        Invoke("hide", t);
    }

    void show()
    {
        this.gameObject.SetActive(true);
    }

    public void hide()
    {
        this.gameObject.SetActive(false);
    }
}
