/*
 * Drives the gameplay, end-game and pause canvases: Awake picks a reference resolution from the
 * screen's aspect ratio and gives it to all three canvas scalers, and the HUD methods refresh text
 * through one shared StringFast buffer. EnableEndGameUI switches to the end-game canvas and either
 * offers a revive or goes straight to UpdateFinalEndGame. That method reports leaderboard,
 * achievement and analytics data, may offer a daily bonus, shows a Megacool GIF preview and saves
 * player data. Button handlers run a press tween, ask CheckShowAd whether an interstitial must
 * come first, then load a scene. GameManager flags such as justRevivedWithAd, justRevivedWithGem,
 * justSeenDailyBonus and forcedUnlock are read and cleared across these methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

using MEC;
using DG.Tweening;

using GameAnalyticsSDK;

using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class UIBehaviours : Singleton<UIBehaviours>
{
    [Header("REFERENCES")]
    [SerializeField] Transform UITransformGamePlay;
    [SerializeField] Transform UITransformEndGame;
    [SerializeField] public Transform UITransformPauseGame;

    [Header("UI")]
    [SerializeField] Text UITextDiamonds;
    [SerializeField] Text UITextScore;
    [SerializeField] Text UITextBestScore;

    [SerializeField] Transform UITransformDiamonds;
    [SerializeField] Transform UITransformScore;

    [Header("UI END GAME")]
    [SerializeField] Text UITextDiamondsEndGame;
    [SerializeField] Text UITextScoreEndGame;
    [SerializeField] Text UITextBestScoreEndGame;
    [SerializeField] Transform UIBestScore;
    [SerializeField] Transform UIRevive;
    [SerializeField] public Transform UIWatchAdButton;
    [SerializeField] Text UITextTimeCount;
    [SerializeField] Transform UIButtonHome;
    [SerializeField] Transform UIButtonShare;
    [SerializeField] Transform UIButtonAchievements;
    [SerializeField] Transform UIButtonLeaderboard;
    [SerializeField] Transform UIButtonRetry;
    [SerializeField] Transform MegacoolCanvas;

    public MegacoolGifPreview megacoolGifPreview;
    public Transform previewOutline;

    /// <summary>
    /// One reusable text buffer shared by every Update* method; each of them clears it before
    /// appending, otherwise the previous number would be left in front of the new one.
    /// </summary>
    StringFast stringFast = new StringFast(32);

    /// <summary>
    /// Chosen once in Awake and read again by EnableMegacoolPreview, so the preview is sized in the
    /// same reference units as the canvases.
    /// </summary>
    Vector2 referenceResolution = new Vector2();

    protected override void Awake()
    {
        base.Awake();
        
        int w = UnityEngine.Screen.width;
        int h = UnityEngine.Screen.height;

        // Height divided by width, so portrait screens give values above 1. A 1080x2340 screen
        // gives 2.17 and takes the 1125x2436 branch; 1080x1920 gives 1.78 and takes 1242x2280;
        // 1536x2048 gives 1.33 and falls through to 1536x2048.
        float aspectRatio = (float)h / w;
        if (aspectRatio >= 2.1)
        {
            referenceResolution = new Vector2(1125f, 2436f);
        }
        else if (aspectRatio >= 1.6)
        {
            referenceResolution = new Vector2(1242f, 2280f);
        }
        else
        {
            referenceResolution = new Vector2(1536f, 2048f);
        }

        UITransformGamePlay.gameObject.GetComponent<CanvasScaler>().referenceResolution = referenceResolution;
        // A matchWidthOrHeight of 1 scales each canvas by screen height alone, so the vertical
        // layout stays fixed and the width varies with the device.
        UITransformGamePlay.gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;

        UITransformEndGame.gameObject.GetComponent<CanvasScaler>().referenceResolution = referenceResolution;
        UITransformEndGame.gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;

        UITransformPauseGame.gameObject.GetComponent<CanvasScaler>().referenceResolution = referenceResolution;
        UITransformPauseGame.gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
    }

    void Start()
    {
        UITransformGamePlay.gameObject.SetActive(true);
        UITransformEndGame.gameObject.SetActive(false);
    }

    void Update()
    {
        // The Escape key (the Android back button) only closes an open DialogMessage; when no
        // dialog is showing the key is ignored.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<DialogMessage>.Instance.IsShowing)
            {
                Singleton<DialogMessage>.Instance.OnButtonClose();
            }
        }
    }

    #region HUD

    public void UpdateDiamonds(bool IsUsingAnimation = false)
    {
        this.stringFast.Clear();
        this.stringFast.Append(PlayerData.currentDiamonds);
        UITextDiamonds.text = stringFast.ToString();

        // ReferenceEquals skips Unity's overloaded null check, so this only guards against a
        // transform that was never assigned.
        if(IsUsingAnimation && ! ReferenceEquals(UITransformDiamonds, null))
        {
            // Killing the running tween first stops rapid pickups from stacking punch animations,
            // and OnComplete puts the scale back to exactly one afterwards.
            UITransformDiamonds.DOKill();
            UITransformDiamonds.DOPunchScale(Contains.punchScale, 0.175f).SetEase(Ease.OutBack).OnComplete(() => {
                   UITransformDiamonds.localScale = Vector3.one;
            });
        }
        
    }

    public void UpdateScore(bool IsUsingAnimation = false)
    {
        this.stringFast.Clear();
        this.stringFast.Append(PlayerData.currentScore);
        UITextScore.text = stringFast.ToString();
        // The best score is shown as it stands; it is only raised to the current score later, in
        // UpdateFinalEndGame.
        UITextBestScore.text = PlayerData.currentBestScore.ToString();

        if (IsUsingAnimation && !ReferenceEquals(UITransformScore, null))
        {
            UITransformScore.DOKill();
            UITransformScore.DOPunchScale(Contains.punchScale, 0.175f).SetEase(Ease.OutBack).OnComplete(() => {
                   UITransformScore.localScale = Vector3.one;
            });
        }
    }

    public Transform GetTransformDiamonds() { return UITransformDiamonds; }

    #endregion

    #region END GAME
    public void EnableEndGameUI()
    {
        UITransformGamePlay.gameObject.SetActive(false);
        UITransformEndGame.gameObject.SetActive(true);

        // The revive offer appears only if neither kind of revive has been used in this run and
        // the score has reached maxScoreToShowRevive; otherwise the end screen goes straight to
        // its final state. While the offer is shown, the best-score block stays hidden until the
        // countdown ends.
        if (!Singleton<GameManager>.Instance.justRevivedWithGem && !Singleton<GameManager>.Instance.justRevivedWithAd && PlayerData.currentScore >= GameConfigs.maxScoreToShowRevive)
        {
            UIBestScore.gameObject.SetActive(false);

            if (Singleton<AdManager>.Instance.IsRewardedVideoReady())
            {
                UIWatchAdButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                // With no rewarded video ready, the watch-ad button is disabled and a load is
                // started, so a later game over can offer it.
                UIWatchAdButton.GetComponent<Button>().interactable = false;
                Singleton<AdManager>.Instance.LoadRewardedVideo();
            }
        }
        else
        {
            UpdateFinalEndGame();
        }
    }

    public void UpdateScoreEndGame()
    {
        this.stringFast.Clear();
        this.stringFast.Append(PlayerData.currentScore);
        UITextScoreEndGame.text = stringFast.ToString();
    }

    public void UpdateBestScoreEndGame()
    {
        this.stringFast.Clear();
        this.stringFast.Append("BEST: ").Append(PlayerData.currentBestScore);
        UITextBestScoreEndGame.text = this.stringFast.ToString();
    }

    public void UpdateDiamondsEndGame()
    {
        this.stringFast.Clear();
        this.stringFast.Append(PlayerData.currentDiamonds);
        UITextDiamondsEndGame.text = stringFast.ToString();
    }

    public void UpdateTimeCount(float duration = 3)
    {
        // Runs on MEC's Timing with the gameplay scene's entry from Enums._Scene as the second
        // argument; TapToReviveWithGem pauses all MEC coroutines, which freezes this countdown
        // while a dialog is open.
        Timing.RunCoroutine(_UpdateTimeCount(duration), Enums._Scene[(int)Enums.Scene.GamePlay]);
    }
    IEnumerator<float> _UpdateTimeCount(float duration)
    {
        // The label shows the remaining value once per second. With the default 3 it shows 3, 2
        // and 1, then hides the revive panel and brings the best-score block back; a start of 2.5
        // shows 2.5, 1.5 and 0.5.
        while (duration > 0)
        {
            this.stringFast.Clear();
            this.stringFast.Append(duration);
            UITextTimeCount.text = stringFast.ToString();
            yield return Timing.WaitForSeconds(1);
            duration--;
        }
        UIRevive.gameObject.SetActive(false);
        UIBestScore.gameObject.SetActive(true);
    }

    public void UpdateReviveWait(float durationWaiting = 3)
    {
        Timing.RunCoroutine(_UpdateReviveWait(durationWaiting), Enums._Scene[(int)Enums.Scene.GamePlay]);
    }

    IEnumerator<float> _UpdateReviveWait(float duration)
    {
        // Hides the share canvas and the navigation buttons for the waiting period, so the player
        // can't leave before UpdateFinalEndGame puts them back.
        MegacoolCanvas.gameObject.SetActive(false);
        UIButtonHome.gameObject.SetActive(false);
        UIButtonRetry.gameObject.SetActive(false);
        UIButtonAchievements.gameObject.SetActive(false);
        UIButtonLeaderboard.gameObject.SetActive(false);

        yield return Timing.WaitForSeconds(duration);
        UpdateFinalEndGame();
    }
    public void UpdateFinalEndGame()
    {
        UIRevive.gameObject.SetActive(false);
        UIButtonHome.gameObject.SetActive(true);
        UIButtonRetry.gameObject.SetActive(true);
        UIButtonAchievements.gameObject.SetActive(true);
        UIButtonLeaderboard.gameObject.SetActive(true);

        // Achievements and analytics run before the best score is raised below. UpdateAnalytics
        // relies on this order: its "new best score" check compares against the old best.
        UpdateAchievementAndLeaderboard();
        UpdateAnalytics();

        if (!Singleton<GameManager>.Instance.justSeenDailyBonus)
        {
            System.DateTime savedDate = System.Convert.ToDateTime(PlayerData.playDate);
            System.DateTime nowDate = System.DateTime.Now;
            bool dailyBonusShown = false;

            // The bonus is offered on the first game over of a new calendar day, or when
            // numberOfSessions is exactly 4, and only once per GameManager lifetime because
            // justSeenDailyBonus is set before the dialog opens.
            if(nowDate.Date != savedDate.Date || PlayerData.numberOfSessions == 4)
            {
                if (Singleton<AdManager>.Instance.IsRewardedVideoReady())
                {
                    Singleton<GameManager>.Instance.justSeenDailyBonus = true;

                    // The date is stored only when the dialog is actually shown. If no video is
                    // ready, the saved date stays old and the offer is tried again at the next
                    // game over.
                    PlayerData.playDate = System.Convert.ToString(nowDate);

                    Singleton<DialogMessage>.Instance.ShowMessage("<color=green>DAILY BONUS</color>\n\nWatch a video and get <color=red>2 free gems?</color>", "AWESOME", "NOPE",() =>
                    {
                        Singleton<GameManager>.Instance.rewardType = Enums.RewardType.DAILYBONUS;
                        // Readiness is checked again because the player may tap long after the
                        // dialog opened. rewardType is set before the video so that the reward
                        // handler, wherever it runs, knows this is the daily bonus.
                        if (Singleton<AdManager>.Instance.IsRewardedVideoReady()) 
                        {
                            Time.timeScale = 0;
                            Singleton<AdManager>.Instance.ShowRewardVideo();
                        }
                    },() =>
                    {
                        // Declining still has to reveal the GIF preview, since it was held back
                        // while the dialog was up; accepting does not enable it from here.
                        EnableMegacoolPreview();

                        if (Singleton<GameManager>.Instance.isConsentGiven)
                        {
                            Analytics.CustomEvent("dailybonus_declined");
                            GameAnalytics.NewDesignEvent("dailybonus_declined");
                        }
                    });

                    dailyBonusShown = true;
                }
            }

            if (!dailyBonusShown)
            {
                EnableMegacoolPreview();
            }
        }
        else
        {
            EnableMegacoolPreview();
        }

        // The best score is raised only after the analytics and achievement calls above, then
        // written into the end-game label and saved together with playDate and the other
        // PlayerData fields.
        if (PlayerData.currentScore > PlayerData.currentBestScore)
        {
            PlayerData.currentBestScore = PlayerData.currentScore;
        }
        UpdateBestScoreEndGame();

        PlayerData.SaveData();
    }

    private void UpdateAchievementAndLeaderboard()
    {
        // Runs only for a signed-in local user; nothing is queued for later if the user isn't
        // authenticated. Every result callback returns without acting, so failed reports are
        // silently dropped.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(PlayerData.currentScore, "LEADERBOARD_ID_TOP_SCORER", (bool success) =>
            {
                return;
            });

            // These three incremental achievements advance by one step at every game over,
            // whatever the score.
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_GREATEST_COMEBACK", 1, (bool success) =>
            {
                return;
            });

            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_WARMING_UP", 1, (bool success) =>
            {
                return;
            });

            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TRAINING_AWARD", 1, (bool success) =>
            {
                return;
            });

            if (PlayerData.currentScore >= GameConfigs.achievementPotentialNinja)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_POTENTIAL_NINJA", 100.0, (bool success) =>
                {
                    return;
                });

                // The review prompt depends on the potential-ninja threshold. YES sets
                // alreadyReviewed to 1, and that happens after UpdateFinalEndGame has already
                // called SaveData. LATER passes null, so the flag stays 0 and the prompt returns
                // the next time the threshold is reached.
                if (PlayerData.alreadyReviewed == 0)
                {
                        Singleton<DialogMessage>.Instance.ShowMessage("Please support us by leaving a good rating and review. Thanks :)", "YES", "LATER", () =>
                        {
                            Application.OpenURL("market://details?id=obvofen.game.ninja.bombs");
                            PlayerData.alreadyReviewed = 1;
                        }, 
                        null);
                }
            }

            if (PlayerData.currentScore >= GameConfigs.achievementGoodNinja)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_GOOD_NINJA", 100.0, (bool success) =>
                {
                    return;
                });
            }

            if (PlayerData.currentScore >= GameConfigs.achievementRoadToMastery)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_ROAD_TO_MASTERY", 100.0, (bool success) =>
                {
                    return;
                });
            }

            if (PlayerData.currentScore >= GameConfigs.achievementMustBeACheater)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_MUST_BE_A_CHEATER", 100.0, (bool success) =>
                {
                    return;
                });
            }
        }
    }

    private void UpdateAnalytics()
    {
        // Nothing is sent without consent, and this also covers the one-time first-player event
        // below.
        if (Singleton<GameManager>.Instance.isConsentGiven)
        {
            Dictionary<string, object> analyticsData = new Dictionary<string, object>();
            analyticsData.Add("score", PlayerData.currentScore);
            analyticsData.Add("best_score", PlayerData.currentBestScore);
            analyticsData.Add("character", Singleton<PlayerManager>.Instance.currentCharacterName);
            analyticsData.Add("current_gems", PlayerData.currentDiamonds);

            string reviveUsed = "none";
            if (Singleton<GameManager>.Instance.justRevivedWithAd) { reviveUsed = "ad"; }
            else if (Singleton<GameManager>.Instance.justRevivedWithGem) { reviveUsed = "gem"; }
            analyticsData.Add("used_revive", reviveUsed);
            
            AnalyticsEvent.Custom("game_over", analyticsData);

            // The firsttimeplayer key in PlayerPrefs makes the initial-gems source event fire once
            // per install, at the first consented game over rather than at first launch.
            if (PlayerPrefs.GetInt("firsttimeplayer") == 0)
            {
                PlayerPrefs.SetInt("firsttimeplayer", 1);
                GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "gem", GameConfigs.initialGems, "initial_gems", "initial_gems");
            }

            if (Singleton<GameManager>.Instance.collectedGems > 0) { GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "gem", Singleton<GameManager>.Instance.collectedGems, "collected_gems", "collected_gems"); }

            string revive = "Revived_None";
            if (Singleton<GameManager>.Instance.justRevivedWithAd) 
            { 
                revive = "Revived_Ad";
                GameAnalytics.NewDesignEvent("ad_rewarded");
            }
            else if (Singleton<GameManager>.Instance.justRevivedWithGem) 
            { 
                revive = "Revived_Gem"; 
                GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "gem", 1, "revive", "revive_with_gem");
            }

            // Spaces are stripped from the character name to keep the event id as one token. For
            // example, a revive by ad, a score of 57 and the character "Red Ninja" produce
            // "Game_Over:Revived_Ad:57:RedNinja".
            string gameOverEvent = string.Format("Game_Over:{0}:{1}:{2}", revive, PlayerData.currentScore, Singleton<PlayerManager>.Instance.currentCharacterName.Replace(" ",string.Empty));
            
            GameAnalytics.NewDesignEvent(gameOverEvent);

            // This runs before UpdateFinalEndGame raises currentBestScore, so a true comparison
            // here really does mean this run set a new best.
            if (PlayerData.currentScore > PlayerData.currentBestScore)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,"Game Over (New Best Score)", PlayerData.currentScore);
            }
            else
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Game Over", PlayerData.currentScore);
            }

            if (PlayerData.currentScore >= GameConfigs.achievementPotentialNinja)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Potential Ninja");
            }

            if (PlayerData.currentScore >= GameConfigs.achievementGoodNinja)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Good Ninja");
            }

            if (PlayerData.currentScore >= GameConfigs.achievementRoadToMastery)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Road to Mastery");
            }

            if (PlayerData.currentScore >= GameConfigs.achievementMustBeACheater)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Must be a Cheater");
            }
        }
    }

    public void EnableMegacoolPreview()
    {
        // Example with the 1242x2280 reference: the preview and its outline become 621x1140, the
        // share button becomes 621 wide, and a 120-high share button is placed at y = -(570 + 60 -
        // 84) = -546, just under the preview.
        float width = referenceResolution.x;
        float height = referenceResolution.y;

        float megacoolPreviewHeightDivider = 2.0f;
        RectTransform rect = megacoolGifPreview.gameObject.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height / megacoolPreviewHeightDivider);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / megacoolPreviewHeightDivider);

        previewOutline.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height / megacoolPreviewHeightDivider);
        previewOutline.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / megacoolPreviewHeightDivider);

        RectTransform rectShare = UIButtonShare.gameObject.GetComponent<RectTransform>();
        rectShare.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / megacoolPreviewHeightDivider);
        rectShare.transform.localPosition = new Vector3(0, -((height / megacoolPreviewHeightDivider) / 2 + (rectShare.rect.height / megacoolPreviewHeightDivider) - 84f), 0);

        MegacoolCanvas.gameObject.SetActive(true);

        // A random entry of _MegacoolShareText becomes the share caption; Random.Range with int
        // bounds excludes the upper bound, so any index from 0 to Length-1 can be picked.
        Megacool.Instance.SharingText = Enums._MegacoolShareText[Random.Range(0, Enums._MegacoolShareText.Length)];
        megacoolGifPreview.StartPreview(null);
    }

    #endregion

    #region BUTTON FUNCTIONS
    
    public void TapToRetry()
    {
        OnPress(UIButtonRetry, () =>
        {
            megacoolGifPreview.StopPreview();

            // CheckShowAd returns true when an interstitial is being shown. In that case
            // navigation is left to the ad-closed action it stored, and RetryGame is not called
            // here.
            if (!CheckShowAd(true)) { RetryGame(); }
        });
    }
    public void TapToHome()
    {
        OnPress(UIButtonHome, () =>
        {
            megacoolGifPreview.StopPreview();

            if(!CheckShowAd(false)) { GoHome(); }
        });
    }
    public void TapToViewAchievements()
    {
        OnPress(UIButtonAchievements, () =>
        {
            Social.ShowAchievementsUI();
        });
    }
    public void TapToViewLeaderboard()
    {
        OnPress(UIButtonLeaderboard, () =>
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_TOP_SCORER");
        });
    }

    /// <summary>
    /// The action runs when the scale tween starts rather than when it ends, so the press feels
    /// immediate. The button jumps to 0.7 and grows to 0.8 over 0.2 seconds, and DOKill first
    /// cancels any earlier press tween on the same button.
    /// </summary>
    private void OnPress(Transform button, System.Action OnStart = null, System.Action OnCompleted = null)
    {
        Singleton<SoundSystems>.Instance.PlaySound(Enums.SoundIndex.Press, false);

        button.DOKill();
        button.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        button.DOScale(0.8f, 0.2f).OnStart(() => {
            OnStart?.Invoke(); }).OnComplete(() => {
                OnCompleted?.Invoke();
        });
    }

    private bool CheckShowAd(bool retry)
    {
        // Players who removed ads never see one. Also, a game that used a revive or a free-gem ad
        // only clears the first such flag it finds and returns without adding its score to
        // cumulativeScore.
        if (PlayerData.removeAds != 0) { return false; }

        if (Singleton<GameManager>.Instance.justRevivedWithAd)
        {
            Singleton<GameManager>.Instance.justRevivedWithAd = false;
            return false;
        }
        if (Singleton<GameManager>.Instance.justRevivedWithGem)
        {
            Singleton<GameManager>.Instance.justRevivedWithGem = false;
            return false;
        }
        if (Singleton<GameManager>.Instance.justGotFreeGemsWithAd)
        {
            Singleton<GameManager>.Instance.justGotFreeGemsWithAd = false;
            return false;
        }
        
        // Scores add up across games until the threshold is reached. With a threshold of 100,
        // games of 70 and 40 reach 110 on the second; that resets the total to 0 and shows the ad.
        // If no interstitial is ready, the total keeps growing and one is requested for next time.
        PlayerData.cumulativeScore += PlayerData.currentScore;
        if (PlayerData.cumulativeScore >= GameConfigs.maxScoreToShowAd)
        {
            if (Singleton<AdManager>.Instance.IsInterstitialReady())
            {
                PlayerData.cumulativeScore = 0;

                // The stored action tells whatever handles the ad's close event where to go
                // afterwards, because this method has already returned true and the caller will
                // not navigate.
                if (retry) { Singleton<GameManager>.Instance.AdClosed_Action = Enums.AdClosed_Action.RETRY; }
                else { Singleton<GameManager>.Instance.AdClosed_Action = Enums.AdClosed_Action.GOHOME; }

                if (Singleton<GameManager>.Instance.isConsentGiven)
                {
                    Analytics.CustomEvent("ad_interstitial");
                    GameAnalytics.NewDesignEvent("ad_interstitial");
                }

                if (Singleton<AdManager>.Instance.IsInterstitialReady())
                {
                    // The game is frozen while the ad plays; RetryGame and GoHome set timeScale
                    // back to 1 when they run afterwards.
                    Time.timeScale = 0;
                    Singleton<AdManager>.Instance.ShowInterstitial();
                }
                return true;
            }
            else
            {
                Singleton<AdManager>.Instance.RequestInterstitial();
            }
        }
        return false;
    }

    public void RetryGame()
    {
        Time.timeScale = 1;
        int unlockedCharacter = Singleton<PlayerManager>.Instance.GetNextUnlockableCharacter();

        // The first retry after a character becomes unlockable goes to the menu instead of
        // gameplay. forcedUnlock is set so that later retries skip this branch.
        if (unlockedCharacter != 0 && !Singleton<GameManager>.Instance.forcedUnlock)
        {
            Singleton<GameManager>.Instance.forcedUnlock = true;
            Singleton<GameManager>.Instance.RequestGameParameters();
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameMenu]);
        }
        else
        {
            // The revive flags are cleared only on a normal retry, so a fresh run can offer a
            // revive again.
            Singleton<GameManager>.Instance.justRevivedWithGem = false;
            Singleton<GameManager>.Instance.justRevivedWithAd = false;

            Singleton<GameManager>.Instance.RequestGameParameters();
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GamePlay]);
            Singleton<SoundSystems>.Instance.PlayerMusic(Enums.MusicIndex.Backgrounds, true, true);
        }
    }

    public void GoHome()
    {
        Time.timeScale = 1;
        Singleton<GameManager>.Instance.RequestGameParameters();
        SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameMenu]);
    }

    #endregion

    #region MEGACOOL

    public void TapToShare()
    {
        Megacool.Instance.Share();
    }

    #endregion
    
    #region REWARDED VIDEO
    
    public void TapToReviveWithGem()
    {
        // Pausing every MEC coroutine freezes the revive countdown while the purchase dialog is
        // open; the NO branch resumes them.
        Timing.PauseCoroutines();

        if (PlayerData.currentDiamonds == 0)
        {
            Singleton<DialogMessage>.Instance.ShowMessage("Not enough gems. Would you like to\npurchase " + GameConfigs.storeMoreGems + " gems for $0.99 USD?", "YES", "NO",() => 
            {
                Singleton<IAPManager>.Instance.BuyGems();
                // After the purchase call, one gem is spent right away for the revive, and the HUD
                // counter is refreshed with its punch animation before the scene reloads.
                PlayerData.currentDiamonds--;
                UpdateDiamonds(true);
                PlayerData.SaveData();
                ContinueGameWithGem();
            },() => 
            {
                Timing.ResumeCoroutines();
            });
        }
        else
        {
            PlayerData.currentDiamonds--;
            PlayerData.SaveData();
            ContinueGameWithGem();
        }
    }

    void ContinueGameWithGem() 
    {
        // The flag is set before the scene reloads so that the next EnableEndGameUI skips the
        // revive offer and CheckShowAd skips the interstitial.
        Singleton<GameManager>.Instance.justRevivedWithGem = true;
        SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GamePlay]);
    }

    public void TapToReviveWithAd()
    {
        // rewardType has to be set before the video so that the reward handler treats the result
        // as a revive; if no video is ready, the tap does nothing.
        Singleton<GameManager>.Instance.rewardType = Enums.RewardType.REVIVE;
        if (Singleton<AdManager>.Instance.IsRewardedVideoReady())
        {
            Time.timeScale = 0;
            Singleton<AdManager>.Instance.ShowRewardVideo();
        }
    }

    #endregion

    public void TapToResumeGame()
    {
        UITransformPauseGame.gameObject.SetActive(false);
        // Time scale goes back to 1 because pausing or an ad left it at 0, and Megacool recording
        // restarts for the resumed run.
        Time.timeScale = 1;

        Megacool.Instance.StartRecording();

    }
}
