using System;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Wraps a SkeletonAnimation. onCompleteAnim runs once when the current animation completes; it is
/// cleared before it runs, so it may set the next one, and a looping animation does not run it
/// again.
/// </summary>
public class SpineAnimationBehaviour : MonoBehaviour
{
    [SerializeField] SkeletonAnimation skeletonAnimation;
    public Action onCompleteAnim;
    bool IsInitialized;

    public void Init()
    {
        if (IsInitialized)
        {
            return;
        }
        IsInitialized = true;
        skeletonAnimation.AnimationState.Complete += OnComplete;
    }

    public void setSkin(string skinName, bool IsSetupPose = true)
    {
        skeletonAnimation.Skeleton.SetSkin(skinName);
        if (IsSetupPose)
        {
            skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        }
    }

    public void setAnim(string animationName, bool IsLoop = false)
    {
        skeletonAnimation.AnimationState.SetAnimation(0, animationName, IsLoop);
    }

    void OnComplete(Spine.TrackEntry trackEntry)
    {
        Action OnCompleted = onCompleteAnim;
        onCompleteAnim = null;
        if (!ReferenceEquals(OnCompleted, null))
        {
            OnCompleted();
        }
    }
}
