/*
 * Plays the Spine skeleton's "animation" clip once on track 0 whenever PlayBoom is called.
 */
using UnityEngine;

public class Boom : MonoBehaviour
{
    public Spine.Unity.SkeletonGraphic boom;

    void Start()
    {
    }

    void Update()
    {
    }

    public void PlayBoom()
    {
        boom.AnimationState.SetAnimation(0, "animation", false);
    }
}
