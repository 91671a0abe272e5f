/*
 * Counts down a revive offer. Show resets the timer, and Update drains it into a slider and a
 * whole-second label. At zero the panel hides and the game ends as a loss. Tapping continue plays
 * a reward video that either resumes or ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameContinueUI : MonoBehaviour
{
    public Text timeText;
    public Slider progress;
    public float waitingTime = 3;

    float time;
    bool isOver;

    private void Update()
    {
        if (isOver) return;
        time -= Time.deltaTime;
        // Clamping to exactly 0 is what lets the equality check below fire. With waitingTime 3 and
        // time 2.4, the label reads 3 and the slider 0.8.
        if (time <= 0)
        {
            time = 0;
        }
        progress.value = time / waitingTime;
        timeText.text = (Mathf.CeilToInt(time)).ToString();
        if (time == 0)
        {
            isOver = true;
            gameObject.SetActive(false);
            GameController.Instance.GameOver(false);
        }
    }

    public void Show()
    {
        isOver = false;
        time = waitingTime;
    }

    public void OnClickContinue()
    {
        if (isOver)
        {
            return;
        }
        EventPush.PushEventWithLabel("Click_AD_Revive", (GameDontDestroy.instance.CurrentMode.ToString() + SaveData.PlayerData.CurPlayingLevel));
        if (Mediation.IsRewardVideoVisible())
        {
            // Set before the video so the countdown stops and a second tap is ignored.
            isOver = true;
            Mediation.ShowRewardVideo((bool isFinish) =>
            {
                gameObject.SetActive(false);
                if (isFinish)
                {
                    EventPush.PushEvent("AD_Revive_Sucess");
                    GameController.Instance.ContinueGame();
                    return;
                }
                else
                {
                    GameController.Instance.GameOver(false);
                }
            }, null);
        }
        else
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
        }
    }
}
