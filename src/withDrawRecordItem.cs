/*
 * Fills one withdraw record row: the time, the amount with 元 appended, the info and status texts,
 * and a background sprite chosen by the status code.
 */
using UnityEngine;
using UnityEngine.UI;

public class withDrawRecordItem : MonoBehaviour
{
    [SerializeField]
    private Sprite greenSp;
    [SerializeField]
    private Sprite redSp;
    [SerializeField]
    private Sprite yellowSp;
    [SerializeField]
    private Text time;
    [SerializeField]
    private Text amount;
    [SerializeField]
    private Text info;
    [SerializeField]
    private Text status;
    [SerializeField]
    private Image stateBg;

    public void Init(string _time, string _amount, string _info, string _status,int statusCode)
    {
        time.text = _time;
        amount.text = _amount+"元";
        info.text = _info;
        status.text = _status;
        // Codes other than 1, 2 and 6 leave the background sprite unchanged.
        switch (statusCode)
        {
            case 1: //审核通过
                stateBg.sprite = greenSp;
                break;
            case 2://审核失败
                stateBg.sprite = redSp;
                break;
            case 6://待审核
                stateBg.sprite = yellowSp;
                break;
        }

    }
}
