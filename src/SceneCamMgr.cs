/*
 * Swaps the scene between the 3D camera and the aquarium camera: Init starts on the 3D view with
 * the fish pool hidden, and SetAquariumActive switches both cameras and the pool together.
 */
using UnityEngine;
using Doozy.Engine.UI;
public class SceneCamMgr : MonoBehaviour
{
    [SerializeField]
    Camera AquariumCam;
    [SerializeField]
    Camera _3DCam;

    [SerializeField]
    UIView MainUI;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Init()
    {
        AquariumCam.enabled = false;
        _3DCam.enabled = true;
        FishPool.Instance.Show(false);
    }

    public void SetAquariumActive(bool active)
    {
        if(active)
        {
            // Moves the main UI 1000 units left instead of hiding it, and back to the origin on
            // leaving.
            MainUI.transform.position = Vector3.left*1000;
        }
        else
        {
            MainUI.transform.position = Vector3.zero;
        }
        FishPool.Instance.Show(active);
        AquariumCam.enabled = active;
        _3DCam.enabled = !active;
    }

}
