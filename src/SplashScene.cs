/*
 * Loads the start scene in the background and activates it only once over two seconds have passed
 * and loading is ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SplashScene : MonoBehaviour
{
    private AsyncOperation myFirstScene;

    void Start()
    {
        StartCoroutine(loadScene());
    }



    IEnumerator loadScene()
    {
        float elapsed = 0;
        bool sceneShow = false;

        myFirstScene = SceneManager.LoadSceneAsync("StartScene");
        myFirstScene.allowSceneActivation = false;

        while (!sceneShow)
        {
            // Waits one frame, so each frame's delta time adds to the elapsed total.
            yield return 0;
            elapsed = elapsed + Time.deltaTime;
            // While activation is held back, Unity stops progress at 0.9, so 0.9 means the load is
            // done.
            if (elapsed > 2f && myFirstScene.progress >= 0.9f)
            {

                myFirstScene.allowSceneActivation = true;
                sceneShow = true;
                yield break;
            }
        }
    }
}
