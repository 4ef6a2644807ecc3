// Stand-in for the Spine runtime (Spine, Spine.Unity): with no skeleton data every animation lasts
// one placeholder time and raises Complete at its end, at every loop when looping.
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation; public bool Loop;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationState
    {
        public const float PlaceholderDuration = 0.5f;
        public event TrackEntryDelegate Complete;
        public TrackEntry Current { get; private set; }
        float time;
        bool done;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            time = 0f;
            done = false;
            return Current = new TrackEntry { Animation = animationName, Loop = loop };
        }

        internal void Update(float deltaTime)
        {
            if (Current == null || done) return;
            time += deltaTime;
            if (time < PlaceholderDuration) return;
            TrackEntry entry = Current;
            time -= PlaceholderDuration;
            done = !entry.Loop;
            Complete?.Invoke(entry);
        }
    }

    public class Skeleton
    {
        public string Skin { get; private set; }
        public void SetSkin(string skinName) { Skin = skinName; }
        public void SetSlotsToSetupPose() { }
    }
}

namespace Spine.Unity
{
    /// <summary>What the UI skeleton and the scene skeleton share: a skin and an animation state advanced each frame.</summary>
    public class SkeletonComponent : MonoBehaviour
    {
        public Skeleton Skeleton { get; } = new Skeleton();
        public AnimationState AnimationState { get; } = new AnimationState();
        void Update() { AnimationState.Update(Time.deltaTime); }
    }

    public class SkeletonGraphic : SkeletonComponent { }
    public class SkeletonAnimation : SkeletonComponent { }
}
