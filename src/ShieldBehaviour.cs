using System;
using UnityEngine;

/// <summary>
/// The shield around the hero; it follows the hero's animations and goes back to the
/// ShieldsEffect pool.
/// </summary>
public class ShieldBehaviour : MonoBehaviour
{
    [SerializeField] SpineAnimationBehaviour animationController;

    void Awake()
    {
        animationController.Init();
    }

    public void Appear()
    {
        animationController.setAnim(Enums._ShieldAnimation[(int)Enums.ShieldAnimation.Appear]);
    }

    public void Idle()
    {
        animationController.setAnim(Enums._ShieldAnimation[(int)Enums.ShieldAnimation.Idle], true);
    }

    public void Disapper(Action OnCompleted = null)
    {
        animationController.setAnim(Enums._ShieldAnimation[(int)Enums.ShieldAnimation.Disapper]);
        animationController.onCompleteAnim = OnCompleted;
    }

    public void ReturnToPools()
    {
        Singleton<Pools.PoolsManager>.Instance.SetPools(Enums.PoolID.ShieldsEffect, transform);
    }
}
