/*
 * Animates a drop icon that moves back and forth along its local x axis and removes itself after
 * exsitTime seconds unless tapped first. Start waits briefly, looks up the RectTransform to flip,
 * starts the endless movement and schedules the timed destroy. GiveReward opens one of two drop
 * packages at random, then destroys the object at once. Either way, OnDestroy stores when the next
 * drop is due.
 */
using DG.Tweening;
using UnityEngine;

public class OnlineDropUIPrefab : MonoBehaviour
{
    public const int exsitTime = 15;
    [SerializeField] float endValue;
    [SerializeField] float duration;

    RectTransform skeletonGraphic;

    System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        if (skeletonGraphic == null)
        {
            skeletonGraphic = GetComponentInChildren<RectTransform>();
        }
        move();
        DestorySelf();
    }

    void move()
    {
        // An endless yoyo loop; at each turn the x scale is negated, so the graphic faces its
        // direction of travel.
        transform.DOLocalMoveX(endValue, duration)
            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear)
            .onStepComplete = () => { skeletonGraphic.localScale = new Vector3(-skeletonGraphic.localScale.x, skeletonGraphic.localScale.y, skeletonGraphic.localScale.z); };
    }

    void DestorySelf()
    {
        if (this.gameObject != null)
        {
            Destroy(this.gameObject, exsitTime);
        }
    }

    public void GiveReward()
    {
        // The integer Random.Range excludes the upper bound, so 0 and 1 are equally likely.
        if (Random.Range(0, 2) == 0)
        {
            PopUp.PopUpDropPackage(
                I2.Loc.LocalizationManager.GetTermTranslation("info_kuailai5beishouyi"),
                I2.Loc.LocalizationManager.GetTermTranslation("info_5beishouyi"),
                PackageType.IncreaseEarn
                );
        }
        else
        {
            string _content = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("info_kongtouqianting"), FormulaVariable.instance.OnlineDropRwdCraftAmount);
            PopUp.PopUpDropPackage(I2.Loc.LocalizationManager.GetTermTranslation("info_kuailaikongtouqianting"),
                _content,
                PackageType.Crafts);
        }
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        // Runs on both timeout and tap: the next drop time is real time plus the saved interval.
        var _now = TimeValidator.Instance.GetRealTime();
        _now = _now.AddSeconds(SaveData.OnlineDropIntervalTime);
        SaveData.OnLineGetDropTimeStamp = _now.ToString();
    }
}
