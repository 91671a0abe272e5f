/*
 * A FloatingTips bubble that can also swap its displayed icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewFishBubble : FloatingTips
{
    [SerializeField] Image icon;

    public void SetIcon(Sprite sp)
    {
        icon.sprite = sp;
    }
}
