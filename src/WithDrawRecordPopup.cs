/*
 * Fills a scrollable list with one row per withdraw record and scrolls it to the top; each Init
 * call adds rows under m_parent.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public class WithDrawRecordPopup : MonoBehaviour
{
    [SerializeField]
    private UIPopup popup;
    [SerializeField]
    private withDrawRecordItem itemPrefab;
    [SerializeField]
    private Transform m_parent;
    [SerializeField]
    private ScrollRect scroll;

    public void Init(withDrawRecord _data)
    {
        int itemCounts = _data.data.Length;
        for (int i = 0; i < itemCounts; i++)
        {
            withDrawRecordItem tmpItem = Instantiate(itemPrefab, m_parent);
            tmpItem.gameObject.SetActive(true);
            var time = _data.data[i].date;
            // Putting a line break where each space was splits the date text over several lines.
            time = time.Replace(" ", "\n");
            var amount = _data.data[i].amount;
            // The record's msg goes to the row's status text, and its status code picks the row's
            // background sprite.
            tmpItem.Init(time, amount, _data.data[i].info, _data.data[i].msg, _data.data[i].status);
        }
        scroll.verticalNormalizedPosition = 1;
    }

    public void Show()
    {
        popup.Show(false);
    }
}
