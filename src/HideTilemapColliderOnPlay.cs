using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Hides the tilemap renderer at runtime; the tilemap stays visible in the editor and its collider
/// stays active.
/// </summary>
public class HideTilemapColliderOnPlay : MonoBehaviour
{
    TilemapRenderer tilemapRenderer;

    // Start is called before the first frame update
    void Start()
    {
        tilemapRenderer = GetComponent<TilemapRenderer>();
        tilemapRenderer.enabled = false;
    }
}
