/*
 * Drives the in-game HUD and routes the end of a run to the matching result panel. Init caches
 * child components, picks the normal or challenge layout from GameDontDestroy's mode and
 * subscribes ShowBuff to BuffController. Callers then push progress, power, coins, waves and buffs
 * through the public methods. ShowGameOver and ShowContinue activate a panel before calling its
 * Show.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game user interface.
/// </summary>
public class GameUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake with no guard, so the GameUI that woke most recently is the one reachable here.
    /// </summary>
    public static GameUI Instance;
    public Sprite bossSprite;
    public Sprite waveSprite;
    public Text lastText;
    public Text levelText;
    public Text challengeLevelName;
    public Text preText;
    public Image bossIcon;
    public Image prebossIcon;
    public Slider levelProgress;
    public Slider powerProgress;
    public GameObject powerMax;
    private RectTransform powerProgressRect;
    public GameObject buffs;

    public CanvasGroup pauseUI;
    public GameObject gameover;//普通关卡失败
    public GameObject gamePassLevel;//普通关卡通过
    public GameObject gameChallengeOver;//挑战失败
    public GameObject gameChallengePass;//挑战通过
    public GameObject contineGame; //失败了，是否  幸运重来
    /// <summary>
    /// Filled once in Init, including inactive children, so hidden buff icons can still be found
    /// and toggled.
    /// </summary>
    private BuffNode[] buffNodes;

    public RectTransform Coin;
    public RectTransform RedPackage;
    public Text coinText;
    
    public GameObject bossUI;

    public GameObject normalUI;
    public GameObject challengeUI;
    public GameObject challengeUITop;
    public CanvasGroup skillTips;
    Sequence skillShow;

    public PauseUI pauseUIFunction;

    private void Awake()
    {
        Instance = this;
    }

    public void Init() {
        // The null checks keep repeated Init calls from looking up components again.
        if (buffNodes == null) {
            buffNodes = buffs.GetComponentsInChildren<BuffNode>(true);
        }

        if (powerProgressRect == null) {
            powerProgressRect = powerProgress.GetComponent<RectTransform>();
        }
        if (pauseUIFunction == null)
        {
            pauseUIFunction = pauseUI.GetComponent<PauseUI>();
        }

        // The power bar appears only from level 3 on, matching PauseUI hiding its skills below
        // level 3.
        powerProgress.gameObject.SetActive(GameController.Instance.level >= 3);
        if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {
            normalUI.SetActive(true);
            SetLevel(GameController.Instance.level);
        }
        else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
        {
            challengeUITop.SetActive(true);
            challengeUI.GetComponent<SpecialLevelGameUI>().Init();
            SetWave(0);
        }

        // The handler is removed in OnDestroy. ShowBuff relies on buffNodes, which is filled
        // above.
        BuffController.Instance.OnBuffChange += ShowBuff;
        // Read in both modes, so the challenge index in Context must be valid even for normal
        // levels.
        challengeLevelName.text =   KitController.Instance.specialLevels[MergeAirCraft.Context.curPlayingChallengeLevel].levelName;
    }
    
    private void OnDestroy()
    {
        BuffController.Instance.OnBuffChange -= ShowBuff;
    }

    public void UpdateProgress(float p) {
        // Tweens the slider from its current value to p over 0.5 s instead of jumping.
        DOTween.To(() => levelProgress.value, (x) => levelProgress.value = x, (p), 0.5f);
    }

    public void UpdatePowerProgress(float progress) {
        // The input is halved, so a progress of 1 sets the slider value to 0.5.
        powerProgress.value = progress * 0.5f;
        RectTransformUtility.WorldToScreenPoint(Camera.main, PlayerController.Instance.position);
        // Moves the bar to the player's world position on each call.
        powerProgressRect.position = PlayerController.Instance.position; 
    }

    public void OnTouchSkill() {
        if (PlayerController.Instance.IsPowerFill())
        {
            EventPush.PushEvent("Use_Rampage");
            PlayerController.Instance.Rampage();
        }
    }

    ///暂停菜单
    public void ShowPauseUI(float _value, bool _isControl)
    {
        pauseUIFunction.ShowSkill(PlayerController.Instance.IsPowerFill());
        // Alpha is the inverse of the control amount: _value 0.25 gives alpha 0.75. The menu
        // accepts input only while the player isn't controlling.
        pauseUI.alpha = 1 - _value;
        pauseUI.interactable = !_isControl;
    }

    public void ShowSkillTips(bool _show)
    {
        powerMax.SetActive(_show);
        
        if (_show)
        {
            skillShow = DOTween.Sequence();
            skillShow.Append(skillTips.DOFade(1, 0.6f));
            skillShow.Append(skillTips.DOFade(0, 0.8f));
            // One cycle is 0.6 s in plus 0.8 s out, so 20 loops last about 28 s.
            skillShow.SetLoops(20);
        }
        else
        {
            // Kill(true) completes the tween before stopping it, and alpha is then forced to 0 so
            // the tip is hidden.
            skillShow?.Kill(true);
            skillTips.alpha = 0;
        }
    }

    public void UpdateCoin(string _coin) {
        coinText.text = _coin;
    }

    public void ShowGameOver(bool isSuccess) {
        // Only normal mode records RecentlyLoseGame; challenge results leave it unchanged.
        if (isSuccess)
        {
            if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)//当前模式为普通关
            {
                gamePassLevel.SetActive(true);
                gamePassLevel.GetComponent<GamePassLevelUI>().Show(isSuccess);
                Context.RecentlyLoseGame = false;
            }
            else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
            {
                gameChallengePass.SetActive(true);
                gameChallengePass.GetComponent<GameChallengePassUI>().Show();
            }

        }
        else
        {
            if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)//当前模式为普通关
            {
                gameover.SetActive(true);
                gameover.GetComponent<GameOverUI>().Show();
                Context.RecentlyLoseGame = true;
            }
            else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
            {
                gameChallengeOver.SetActive(true);
                gameChallengeOver.GetComponent<GameChallengeOverUI>().Show();
            }

        }
    }

    public void ShowContinue() {
        contineGame.SetActive(true);
        contineGame.GetComponent<GameContinueUI>().Show();
    }

    //挑战模式，用于刷新当前波次高亮显示
    public void SetWave(int _waveIndex)
    {
        challengeUI.GetComponent<SpecialLevelGameUI>().SetCurrent(_waveIndex);
    }

    public void SetLevel(int level) {
        // The neighbour labels are plain arithmetic: level 7 shows 6, 7 and 8.
        lastText.text = (level - 1).ToString();
        levelText.text = level.ToString();
        preText.text = (level + 1).ToString();

        bossIcon.gameObject.SetActive(true);
        // The current-level icon follows the spawner's LevelType: 1 shows the boss sprite, 2 the
        // wave sprite, and any other value hides it.
        if (KitSpawner.Instance.LevelType == 1)
        {
            bossIcon.sprite = bossSprite;
        }
        else if (KitSpawner.Instance.LevelType == 2)
        {
            bossIcon.sprite = waveSprite;
        }
        else
        {
            bossIcon.gameObject.SetActive(false);
        }

        prebossIcon.gameObject.SetActive(true);
        // The next-level icon comes from its number: a multiple of 5 gets the boss sprite and
        // remainder 3 the wave sprite. Level 4 makes next 5, a boss; level 7 makes next 8, a wave.
        if ((level + 1) % 5 == 0)
        {
            prebossIcon.sprite = bossSprite;
        }
        else if ((level + 1) % 5 == 3)
        {
            prebossIcon.sprite = waveSprite;
        }
        else
        {
            prebossIcon.gameObject.SetActive(false);
        }
    }


    public void ShowBOSSHealth(bool isShow) {
        bossUI.SetActive(isShow);
    }


    public SkeletonGraphic bossBreak;
    public void ShowBossBreak() {
        this.bossBreak.gameObject.SetActive(true);

        // Picks the animation by whether the saved language name contains "Chinese".
        if (SaveData.PlayerData.Language.Contains("Chinese")) {
            this.bossBreak.AnimationState.SetAnimation(0, "animation1", false);
        } else
        {
            this.bossBreak.AnimationState.SetAnimation(0, "animation2", false);
        }
    }

    public void ShowBuff(BuffType type, bool isShow) {
        // Only the first node with a matching type changes, and an unknown type does nothing.
        for (int i = 0; i < buffNodes.Length; i++) {
            if (buffNodes[i].type == type) {
                buffNodes[i].gameObject.SetActive(isShow);
                return;
            }
        }
    }
    public void UpdateBuff(BuffType type, float _fill) {
        for (int i = 0; i < buffNodes.Length; i++) {
            if (buffNodes[i].type == type) {
                buffNodes[i].UpdateBuff(_fill);
                return;
            }
        }
    }
}
