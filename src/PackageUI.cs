using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PackageUI : MonoBehaviour
{
    [SerializeField] private Sprite[] packageSkin;
    [SerializeField] private Image _image;
    void Start()
    {

    }
    [SerializeField] private float speed = 1f;
    void Update()
    {

    }
    [SerializeField] private Vector3 end;
    [SerializeField] private const float duration = 1.2f;
    /// <summary>
    /// Drops this package from 50 units above the seat at index onto it over 1.2 s, then shakes it.
    /// Only after that does it invoke onLanded and destroy itself. index must be a valid seat.
    /// </summary>
    public void Init(int index, Action onLanded,int spId)
    {

        SetSkin(spId);
        var seat = AirPort.Instance.Seats[index];
        var start = seat.transform.position;
        var offset = Vector3.up * 50;
        end = start;
        start += offset;
        transform.position = start;
        var _move = DOTween.Sequence();
        _move.Append(transform.DOMoveY(end.y, duration)
            .SetEase(Ease.InQuad));
        _move.Append(transform.DOShakeScale(0.2f, 1));
        _move.AppendCallback(() =>
        {
            onLanded.Invoke();
            Destroy(this.gameObject);
        });

    }
    public void SetSkin(int index)
    {
        _image.sprite = packageSkin[index];

    }


}
