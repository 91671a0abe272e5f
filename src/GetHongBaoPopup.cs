/*
 * Shows a red-packet coin amount by writing the given value after a fixed prefix into rwdAmount.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public class GetHongBaoPopup : MonoBehaviour
{
    [SerializeField]
    private Text rwdAmount; //红包币数量

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void Init(string value, System.Action onClosePopup)
    {
        rwdAmount.text = "红包币X" + value;
    }


}
