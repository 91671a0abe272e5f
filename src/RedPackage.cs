using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包: shows its amount, scatters, then flies to the red package icon of the game UI.
/// </summary>
public class RedPackage : Power
{
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_amount">金额</param>
    /// <param name="p">位置</param>
    /// <param name="dir">散开方向</param>
    public void Init(int _amount, Vector2 p, Vector2 dir)
    {
        Init(p, dir);
        Text amountText = GetComponentInChildren<Text>();
        if (amountText != null)
        {
            amountText.text = "+" + _amount;
        }
    }

    protected override bool CanCollect()
    {
        return true;
    }

    protected override Vector2 Target()
    {
        return GameUI.Instance.RedPackage.position;
    }

    protected override void OnCollected()
    {
    }
}
