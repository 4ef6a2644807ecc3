/*
 * Holds the round's state and the flags that screens share on one singleton, and turns ad
 * callbacks into game actions. SetGameState stores the state and then calls whatever is attached
 * to _OnStateChange. AdClosed_Action and rewardType must be set before the matching callback
 * arrives. OnInterstitialClosed and OnRewardedVideoFinished act on that choice, put Time.timeScale
 * back to 1 and reset the choice to NONE, so a callback with nothing chosen only restores time.
 * Start signs in the local user, asks for remote settings and loads the menu scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent game state: the round's state, the flags the screens share, and what happens after
/// an ad.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public Enums.GameState gameState;
    public Action _OnStateChange;

    public bool justRevivedWithGem;
    public bool justRevivedWithAd;
    public bool justSeenDailyBonus;
    public bool justGotFreeGemsWithAd;
    public bool forcedUnlock;
    public bool firstLoad = true;
    public bool isConsentGiven;
    public int collectedGems;

    public Enums.RewardType rewardType;
    public Enums.AdClosed_Action AdClosed_Action;

    protected override void Awake()
    {
        base.Awake();
        // PlayerPrefs gives 0 for a missing key, so only a stored 1 counts: never answered (0) and
        // declined (2) both leave consent false.
        isConsentGiven = PlayerPrefs.GetInt("GDPR") == 1;
    }

    void Start()
    {
        // The callback ignores its result, so a failed sign-in changes nothing here.
        Social.localUser.Authenticate((bool success) => { });
        RequestGameParameters();
        SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameMenu]);
    }

    public void SetGameState(Enums.GameState state)
    {
        gameState = state;
        // With nothing attached the delegate is null and invoking it would throw; the state is
        // stored either way.
        if (!ReferenceEquals(_OnStateChange, null))
        {
            _OnStateChange();
        }
    }

    /// <summary>
    /// GameConfigs applies the remote values when RemoteSettings raises Updated.
    /// </summary>
    public void RequestGameParameters()
    {
        RemoteSettings.ForceUpdate();
    }

    public void OnInterstitialClosed()
    {
        Time.timeScale = 1;
        if (AdClosed_Action == Enums.AdClosed_Action.RETRY)
        {
            Singleton<UIBehaviours>.Instance.RetryGame();
        }
        else if (AdClosed_Action == Enums.AdClosed_Action.GOHOME)
        {
            Singleton<UIBehaviours>.Instance.GoHome();
        }
        AdClosed_Action = Enums.AdClosed_Action.NONE;
    }

    public void OnRewardedVideoFinished()
    {
        Time.timeScale = 1;
        if (rewardType == Enums.RewardType.REVIVE)
        {
            justRevivedWithAd = true;
            // With justRevivedWithAd set, GamePlay.Start on the reloaded scene keeps the current
            // score and collected gems instead of zeroing them.
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GamePlay]);
        }
        else if (rewardType == Enums.RewardType.DAILYBONUS)
        {
            // Two gems, saved at once: 10 diamonds become 12 on disk before the end screen
            // refreshes.
            PlayerData.currentDiamonds += 2;
            justGotFreeGemsWithAd = true;
            PlayerData.SaveData();
            Singleton<UIBehaviours>.Instance.UpdateDiamondsEndGame();
            Singleton<UIBehaviours>.Instance.EnableMegacoolPreview();
        }
        rewardType = Enums.RewardType.NONE;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && Singleton<UICharacter>.Instance)
        {
            Singleton<UICharacter>.Instance.UpdateWelcomeMessageOnResume();
        }
    }

    /// <summary>
    /// numberOfSessions counts the sessions before the current one.
    /// </summary>
    void OnApplicationQuit()
    {
        // Incremented only here, so the count stays 0 for the whole first session; Startup reads
        // that 0 to decide whether to open the name screen.
        PlayerData.numberOfSessions++;
        PlayerData.SaveData();
    }
}
