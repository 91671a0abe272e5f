/*
 * Floating label. It sets its text, moves 70 units up, then tweens its local Y by endValue over
 * duration. At the end it hands itself back to the FlyTextContainer singleton to be deactivated.
 */
using I2.Loc;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FlyTextUI : MonoBehaviour
{
    [SerializeField] private Text content;
    [SerializeField] private float endValue;
    [SerializeField] private float duration;


    public void Init( string _content)
    {
        content.text = _content;
        transform.localPosition += 70 * Vector3.up;
        transform.DOLocalMoveY(transform.localPosition.y + endValue, duration).OnComplete(() =>
        {
            SetInActive();
        });
    }

    void SetInActive()
    {
        Singleton<FlyTextContainer>.Instance.DeActive(this);
    }
}
