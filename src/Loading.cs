/*
 * Loading scene script. Start picks the canvas match mode by screen aspect, sets the language and
 * starts LoadScenes. LoadScenes loads the next scene without activating it, animates the slider
 * and percent text up to 100, then activates the scene inside the SceneTransition callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;
using System;
using System.Collections;

public class Loading : MonoBehaviour
{
    const string GameScene = "GameScene";

    public string next2Load;
    public Text progressText;
    public Slider slider;

    AsyncOperation async;
    float progress;
    void Start()
    {
        Debuger.EnableLog = true;
        var scaler = this.GetComponent<CanvasScaler>();
        // Screens taller than 16:9 match height. A 2400x1080 screen has a ratio of 2.22, above
        // 1.78, so it uses 1.
        if ((float)Screen.height / Screen.width > (16f / 9f))
            scaler.matchWidthOrHeight = 1f;
        else
            scaler.matchWidthOrHeight = 0f;
        Debug.Log(next2Load);
        StartCoroutine(LoadScenes());
        // An empty saved language takes the device language if that names Chinese, and English
        // otherwise.
        if ( SaveData.PlayerData.Language == "" )
        {
            if ( LocalizationManager.GetCurrentDeviceLanguage(false).Contains("Chinese") )
            {
                SaveData.PlayerData.Language = LocalizationManager.GetCurrentDeviceLanguage(false);
            }
            else 
            {
                SaveData.PlayerData.Language = "English";
            }
        }  
        LocalizationManager.CurrentLanguage = SaveData.PlayerData.Language;
    }
    
    IEnumerator LoadScenes()
    {
        float nDisPlayProgress = 0;
        
        // When this flag is set, GameScene overrides next2Load.
        if ( SaveData.DirectlyLoadLv1 )
        {
            next2Load = GameScene;
        }
        async = SceneManager.LoadSceneAsync(next2Load);
        // With activation held back, Unity stops progress at 0.9, so this loop exits there.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            progress = (int)(async.progress * 100);
            // The shown value climbs 0.5 per frame toward the real percent, so jumps in load
            // progress show as a smooth bar.
            while (nDisPlayProgress < progress)
            {
                nDisPlayProgress += 0.5f;
                slider.value = nDisPlayProgress / 100;
                progressText.text = string.Format("{0}%", nDisPlayProgress);
                yield return new WaitForEndOfFrame();
            }

            yield return null;
        }

        progress = 100;
        // After the load, the display runs up at 1 per frame; from 90 that takes 10 frames.
        while (nDisPlayProgress < progress)
        {
            nDisPlayProgress += 1f;
            slider.value = nDisPlayProgress / 100;
            progressText.text = string.Format("{0}%", nDisPlayProgress);
            yield return new WaitForEndOfFrame();
        }

        // Realtime wait, unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(0.5f);

        SceneTransition.Instance.Show (()=> {
            // Activation is allowed only once the transition's Show callback runs, and the
            // transition is hidden right after.
            async.allowSceneActivation = true;
            SceneTransition.Instance.Hide();
            XSSdkCallback.Instance.StartGame = true;
        }, "");
    }



}
