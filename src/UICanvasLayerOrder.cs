/*
 * Sets the Canvas on this object to the inspector's sorting layer and order, once, in Awake.
 */
using UnityEngine;

public class UICanvasLayerOrder : MonoBehaviour
{
    public int sort;
    public string sortName = "UI";
    void Awake()
    {
        GetComponent<Canvas>().sortingLayerName = sortName;
        GetComponent<Canvas>().sortingOrder = sort;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
