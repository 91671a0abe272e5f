// Stand-in for Spine runtime and spine-unity (AnimationState, TrackEntry, SkeletonAnimation, SkeletonGraphic, SkeletonDataAsset); nothing is animated or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class TrackEntry
    {
    }

    public class AnimationState
    {
        // Plays on the track (nothing is drawn here).
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return new TrackEntry();
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }
}
