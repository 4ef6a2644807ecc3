/*
 * Holds shared float timing constants, global sound and music switches that can be changed at
 * runtime, and two static vectors: zero and a uniform 0.11 punch scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class Contains {
    public const float DurationScale = 1.0f;
    public const float DurationFade = 0.5f;
    public const float DurationShake = 0.2f;
    public const float DurationPunch = 0.35f;
    public const float DurationMoving = 1.0f;
    public static bool IsSoundOn = true;
    public static bool IsMusicOn = true;
        
    public static Vector3 Vector3Zero = new Vector3(0, 0, 0);
    public static Vector3 punchScale = Vector3.one * 0.11f;
}
