/*
 * Widens this orthographic camera on Awake so the view is at least designWidth world units across.
 */
using UnityEngine;

public class ScreenAdapter : MonoBehaviour {
    public float designWidth=10.8f;
    public float designHeight = 19.2f;

    private float orthographicSize = 9.6f;
    void Awake() {
        var size = GetComponent<Camera>().orthographicSize;
        var aspect = Camera.main.aspect;
        // Visible width is 2 × size × aspect. With size 9.6 and aspect 0.5 the width is 9.6, under
        // 10.8, so size becomes 10.8 / (2 × 0.5) = 10.8. The aspect is read from Camera.main.
        if (size* 2 * aspect< designWidth) {
            size = designWidth / (2 * aspect);
        }
        GetComponent<Camera>().orthographicSize= size;
    }

}
