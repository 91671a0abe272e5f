/*
 * Each LateUpdate, snaps this object to the tutorial's unmasked object, which is fetched once in
 * Start; following stops once that object is gone.
 */
using UnityEngine;

public class FollowGameObject : MonoBehaviour
{
    GameObject target;

    void Start()
    {
        target = TutFitOn.Instance.GetUnMaskObj();
    }

    void LateUpdate()
    {
        if (target == null) return;
        transform.position = target.transform.position;
    }
}
