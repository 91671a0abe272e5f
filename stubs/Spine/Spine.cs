// Stand-in for Spine runtime and spine-unity (AnimationState, TrackEntry, SkeletonAnimation, SkeletonGraphic, SkeletonDataAsset): keeps which animation plays on which track.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class TrackEntry
    {
        internal readonly int trackIndex;
        internal readonly string animationName;
        internal readonly bool loop;

        internal TrackEntry(int trackIndex, string animationName, bool loop)
        {
            this.trackIndex = trackIndex;
            this.animationName = animationName;
            this.loop = loop;
        }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        // Replaces what plays on the track.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, animationName, loop);
            tracks[trackIndex] = entry;
            return entry;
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
