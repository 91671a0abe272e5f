/*
 * Shows the player's red-packet bean balance and a withdraw red dot, and keeps both current
 * through HbBeanChange and WithDrawRedDotShow events, listened to only while enabled. A balance
 * change passes the new total to Rolling2 with 0.5 and plays the coin flight only for positive
 * additions. The withdraw button opens the withdraw popup and hides the red dot.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public class HbTXUI : MonoBehaviour
{
    [SerializeField]
    private Text hbBeans;//红包币

    /// <summary>
    /// 红包币飞行动画
    /// </summary>
    [SerializeField]
    private HbBeansFlyGenerator beansFly; 
    [SerializeField]
    private GameObject redDot;
    void Start()
    {
        if (hbBeans!=null)
            hbBeans.text = $"{XSSdkCallback.Instance.getBeansAmount()}"; //获取并显示 目前拥有红包币
        if (redDot!=null)
            redDot.SetActive(XSSdkCallback.Instance.isWithdrawRedotShow());
    }

    void hbBeansChange(int addAmount,int userAmount)
    {
        hbBeans.Rolling2(userAmount, 0.5f);
        if (addAmount>0)
            playAddHbAnim(); //播放获得红包币飞行动画
    }

    private void OnEnable()
    {
        GameEventCenter.AddListener<int, int>(Event_Type.HbBeanChange, hbBeansChange);
        GameEventCenter.AddListener<bool>(Event_Type.WithDrawRedDotShow, refreshRedDot);
    }

    private void OnDisable()
    {
        GameEventCenter.RemoveListener<int, int>(Event_Type.HbBeanChange, hbBeansChange);
        GameEventCenter.RemoveListener<bool>(Event_Type.WithDrawRedDotShow, refreshRedDot);
    }

    void playAddHbAnim()
    {
        if (beansFly!=null)
        {
            beansFly.Play();
        }
    }

    public void OnClickTxBtn()
    {
        UIPopup popup = UIPopup.GetPopup("WithDrawPopup");
        popup.Show(false);
        // Init receives whatever OpenWithDraw returns; a null config makes the popup disable its
        // buttons.
        popup.GetUIController<WithDrawPopup>().Init(XSSdkCallback.Instance.OpenWithDraw()); //打开提现页面
        refreshRedDot(false);
    }

    void refreshRedDot(bool show)
    {
        if (redDot!=null)
        {
            redDot.SetActive(show);
        }
    }
}
