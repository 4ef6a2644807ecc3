// Stand-in for the ad network: a placeholder rewarded video and interstitial are always ready;
// showing one ends at once and hands the outcome to GameManager.
using UnityEngine;

public class AdManager : Singleton<AdManager>
{
    public bool IsRewardedVideoReady() { return true; }
    public void LoadRewardedVideo() { Engine.Log("ad", "rewarded video requested"); }
    public bool IsInterstitialReady() { return true; }
    public void RequestInterstitial() { Engine.Log("ad", "interstitial requested"); }

    public void ShowRewardVideo()
    {
        Engine.Log("ad", "rewarded video watched");
        Singleton<GameManager>.Instance.OnRewardedVideoFinished();
    }

    public void ShowInterstitial()
    {
        Engine.Log("ad", "interstitial shown");
        Singleton<GameManager>.Instance.OnInterstitialClosed();
    }
}
