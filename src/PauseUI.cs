/*
 * Sets up the pause menu's skill area from whether power is full. Below level 3 the whole skill
 * group is hidden, and the hint shows only while UseSkillTimes is under 20.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : MonoBehaviour
{
    public Button skillBtn;
    public GameObject skillBlink;
    public GameObject skillTips;
    public GameObject skills;

    public void ShowSkill(bool _isShow)
    {
        if (GameController.Instance.level < 3)
        {
            skills.SetActive(false);
        }

        skillBtn.interactable = _isShow;
        skillBlink.SetActive(_isShow);
        if (SaveData.PlayerData.UseSkillTimes < 20)
        {
            skillTips.SetActive(_isShow);
        }
        else
        {
            skillTips.SetActive(false);
        }
    }
}
