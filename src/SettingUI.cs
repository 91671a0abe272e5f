/*
 * Settings panel. Awake loads the sound flags and language from SaveData, Start paints the sound
 * toggle, control slider and version label, and each click handler changes the local copy, then
 * repaints with Init and persists with Save. Sound flags are flipped by multiplying by -1, and
 * Init treats -1 as muted. Language alternates between two names and becomes current only when the
 * localization manager has it.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour
{


    [SerializeField] private Sprite muteSp;
    [SerializeField] private Sprite openSp;
    [SerializeField] private Image gameSoundIma;
    [SerializeField] private GameObject greenOpenText;
    [SerializeField] private GameObject redCloseText;
    [SerializeField] private Slider control;
    [SerializeField] private Text curVersion;

    private int gameSound;
    private int effectSound;

    private void Awake()
    {
        LoadData();
    }

    private void Start()
    {
        Init();
    }

    private void LoadData()
    {
        gameSound = SaveData.GameVolume;
        effectSound = SaveData.EffectVolume;
        language = SaveData.PlayerData.Language;
    }

    private void Save()
    {
        SaveData.GameVolume = gameSound;
        SaveData.EffectVolume = effectSound;
        SaveData.PlayerData.Language = language;
        // The language is saved even when it isn't available; it becomes current only when
        // HasLanguage succeeds.
        if (LocalizationManager.HasLanguage(language)) { 
            LocalizationManager.CurrentLanguage = language;
        }
    }

    private void Init()
    {
        if (gameSound == -1)
        {
            greenOpenText.SetActive(false);
            redCloseText.SetActive(true);
            gameSoundIma.sprite = muteSp;
        }
        else
        {
            greenOpenText.SetActive(true);
            redCloseText.SetActive(false);
            gameSoundIma.sprite = openSp;
        }

        // The slider shows the saved Control value; OnChangeControl writes slider changes straight
        // back to PlayerData.
        control.value = SaveData.PlayerData.Control;
        curVersion.text = string.Format(LocalizationManager.GetTermTranslation("label_curVersion"), Application.version);
    }

    
    public void OnClickGameSound()
    {
        // Flips between 1 and -1; 1 sets master volume to 0 and any other value sets it to -80.
        gameSound *= -1;
        if (gameSound == 1)
        {
            AudioController.instance.SetMasterVolume(0);
        }
        else
        {
            AudioController.instance.SetMasterVolume(-80);
        }

        Init();
        Save();
    }

    public void OnClickEffectSound()
    {
        // The effect flag is only flipped and stored here; Init doesn't display it.
        effectSound *= -1;

        Init();
        Save();
    }

    private string language = "";
    public void OnClickLanguage()
    {
         // Any value other than Chinese, including the initial empty string, switches to Chinese.
         if (language == "Chinese") {
            language = "English";
        } else {
            language = "Chinese";
        }
        // Save runs before Init so the new language is current before Init rebuilds the localized
        // version label.
        Save();
        Init();
    }

    public void OnChangeControl(Slider _slider) {
        SaveData.PlayerData.Control = _slider.value;
    }
    public void OnClickMoreGame() {
        Application.OpenURL("https://apps.apple.com/developer/id0000000000");
    }
    public void OnClickRateUs() {
        PlatformFunction.RequestReview();
    }

    public void OnClickAboutUs() {
        Application.OpenURL("https://www.facebook.com/example-studio/");
    }
}
