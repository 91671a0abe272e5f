/*
 * Static registry and controller for tutorial popups. Show hides the previous popup and looks up a
 * Doozy UIPopup by id. It displays the popup at once in GameScene, and elsewhere after TutFitOn
 * finishes fitting. Finish records completion in SaveData only for the tutorial currently shown,
 * then hides the popup and restores any state that Show changed. The hooks at the bottom chain
 * steps: finishing the merge tutorial schedules the buy tutorial, and closing the new-craft view
 * at max level 3 starts the level-reward tutorial.
 */
using Doozy.Engine.UI;
using UnityEngine;

public class Tutorials {
    public static string tutorial_merge = "tutorial_merge";
    public static string tutorial_buy = "tutorial_buy";
    public static string tutorial_speedup = "tutorial_speedup";

    public static string tutorial_startgame = "tutorial_startgame";
    public static string tutorial_firstgame = "tutorial_firstgame";
    public static string tutorial_powerup = "tutorial_powerup";
    public static string tutorial_power = "tutorial_power";
    public static string tutorial_LevelRwd_Btn= "tutorial_attributeStep2";
    public static string tutorial_LevelRwd_View = "tutorial_LevelRwd_View";
    public static string tutorial_WeaponSlot1 = "tutorial_WeaponSlot1";
    public static string tutorial_Weapon1 = "tutorial_Weapon1";

    /// <summary>
    /// Id of the tutorial now shown, or empty when none is.
    /// </summary>
    public static string tutorial = string.Empty;
    private UIPopup lastestTut;
    /// <summary>
    /// Lazily created by Instance. It isn't a MonoBehaviour, so it can't be found in the scene.
    /// </summary>
    public static Tutorials _instance;

    public static Tutorials Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Tutorials();
            }

            return _instance;
        }
    }

    public static bool ShowingTutorial { get; set; }

    public static bool IsPassed(string tutorialId)
    {
        return SaveData.IsPassed(tutorialId) == 1;
    }

    public void Show(string tutorialId)
    {
        hideCurrentTutPop();
        tutorial = tutorialId;

        UIPopup tut = UIPopup.GetPopup(tutorialId);
        setCurrentTutPop(tut);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GameScene")
        {
            showCurrentTutPop();
        }
        else
        {
            // Outside GameScene, the popup shows only when TutFitOn calls back.
            TutFitOn.Instance.FitOn(tutorialId, ()=> { showCurrentTutPop();});
        }

        // Freezes the level-reward scroll view at its first item. Finish turns its reactivity back
        // on.
        if (tutorialId.Equals(Tutorials.tutorial_LevelRwd_View))
        {
            LevelRwdScrollView.Instance.SetReactive(false);
            LevelRwdScrollView.Instance.Jump2(0);
        }
        
    }

    public void Finish(string tutorialId)
    {
        // A mismatched id still clears and hides the current tutorial but isn't saved as passed.
        if (tutorialId.Equals(tutorial))
        {
            SaveData.Finish(tutorial);
        }

        tutorial = string.Empty;
        hideCurrentTutPop();

        // Only these three tutorials use the TutFitOn overlay, so only they close it.
        if (tutorialId == Tutorials.tutorial_buy || tutorialId == Tutorials.tutorial_speedup || tutorialId == Tutorials.tutorial_LevelRwd_View)
            TutFitOn.Instance?.Close();
        if (tutorialId.Equals(Tutorials.tutorial_LevelRwd_View))
        {
            LevelRwdScrollView.Instance.SetReactive(true);
        }
    }

    public void Close()
    {
        tutorial = string.Empty;
        hideCurrentTutPop();
    }

    private void setCurrentTutPop(UIPopup _popup)
    {
        this.lastestTut = _popup;
    }

    private void hideCurrentTutPop()
    {
        if (this.lastestTut != null)
            lastestTut.Hide(false);
        ShowingTutorial = false;
    }

    private void showCurrentTutPop()
    {
        lastestTut.Show(false);
        ShowingTutorial = true;
    }

    public void OnCombineCheckTut()
    {
        if (!IsPassed(Tutorials.tutorial_merge))
        {
            // Finish saves merge as passed only if it is the tutorial now shown.
            this.Finish(Tutorials.tutorial_merge);

            //延迟弹出购买
            DG.Tweening.DOTween.Sequence().AppendInterval(1f).AppendCallback(() => { Show(Tutorials.tutorial_buy); });
        }
    }

    public void OnCloseNewCraftView()
    {
        // Applies only at exactly max level 3, and only until this tutorial is passed.
        if (SaveData.PlayerData.CurPlayerMaxLevel == 3 && !IsPassed(Tutorials.tutorial_LevelRwd_Btn))
        {
            this.Show(Tutorials.tutorial_LevelRwd_Btn);
        }
    }
}
