/*
 * Each test starts the game with the LaunchTests.Returning prefs, plus extra lines for gems, the
 * play date or the cumulative score. It plays a round without moving until the hero is hit, then
 * checks the text, buttons and bracketed logs on the end screen, and the prefs file after
 * quitting. Remote settings move the revive score (maxScoreToShowRevive) and the rating prompt,
 * which changes what the end screen offers first.
 */
using Xunit;

public class EndScreenTests
{
    const string Player = LaunchTests.Returning;
    /// <summary>
    /// This revive score is above the 7 points these rounds make, so the end screen skips the
    /// revive offer.
    /// </summary>
    const string NoRevive = "maxScoreToShowRevive=1000\n";

    /// <summary>Plays a round without moving until the hero is hit.</summary>
    static string PlayUntilHit(GameRun game)
    {
        // The round's end is found by polling for the recording stopped log every half second of
        // game time. show then prints the screen a tenth of a second later.
        return game.Do("tap PLAY", "wait 2") + game.WaitFor("recording stopped") + game.Do("wait 0.1", "show");
    }

    [Fact]
    public void FromTheReviveScoreARoundEndsWithAReviveOfferAndItsCountdownThenTheButtons()
    {
        using GameRun game = new GameRun(Player);
        string end = PlayUntilHit(game);
        Assert.Contains("text TimeCount: 3", end);
        Assert.Contains("button ReviveWithGem", end);
        Assert.DoesNotContain("button Home", end);
        // The countdown is followed down to 1 first, because the Home and Retry buttons come only
        // after it runs out.
        game.WaitFor("text TimeCount: 1", "show");
        string buttons = game.WaitFor("button Home", "show");
        Assert.Contains("button Retry", buttons);
        // Only the output after the last scene dump is checked, because earlier shows in this
        // output still list the revive button.
        Assert.DoesNotContain("button ReviveWithGem", buttons.Substring(buttons.LastIndexOf("scene")));
        Assert.Contains("text ScoreEndGame: 7", buttons);
        Assert.Contains("text BestScoreEndGame: BEST: 7", buttons);
        game.Quit();
        // The round's 7 points become the saved best score, which is read from the prefs file
        // after the game has quit.
        Assert.Equal("7", game.Pref("bestscore"));
    }

    [Fact]
    public void BelowTheReviveScoreTheButtonsComeAtOnceAndTheSignedInPlayersScoresAreReportedAndShown()
    {
        using GameRun game = new GameRun(Player, NoRevive);
        string end = PlayUntilHit(game);
        Assert.DoesNotContain("button ReviveWithGem", end);
        Assert.Contains("button Leaderboard", end);
        Assert.Contains("[social] reported LEADERBOARD_ID_TOP_SCORER 7", end);
        Assert.Contains("[social] reported ACHIEVEMENT_ID_WARMING_UP 1", end);
        // Achievements and the leaderboard appear as social logs that list their stored values,
        // such as ACHIEVEMENT_ID_GREATEST_COMEBACK=1.
        Assert.Contains("[social] shows ACHIEVEMENT_ID_GREATEST_COMEBACK=1", game.Do("tap ACHIEVEMENTS", "wait 0.5"));
        Assert.Contains("[social] shows LEADERBOARD_ID_TOP_SCORER=7", game.Do("tap LEADERBOARD", "wait 0.5"));
        Assert.Contains("[share] ", game.Do("tap SHARE"));
        game.Quit();
    }

    [Fact]
    public void TheRatingPromptOpensTheStoreAndIsNotAskedAgain()
    {
        using GameRun game = new GameRun(Player, NoRevive + "achievementPotentialNinja=5\n");
        Assert.Contains("text Message: Please support us by leaving a good rating and review. Thanks :)", PlayUntilHit(game));
        Assert.Contains("[url] market://", game.Do("tap YES", "wait 0.5"));
        // Once YES is tapped, the next round ends with no rating prompt, and alreadyreviewed=1 is
        // saved.
        Assert.DoesNotContain("Please support us", game.Do("tap RETRY", "wait 1") + PlayUntilHit(game));
        game.Quit();
        Assert.Equal("1", game.Pref("alreadyreviewed"));
    }

    [Fact]
    public void OnANewDayTheDailyBonusGivesTwoGemsForAVideo()
    {
        using GameRun game = new GameRun(Player + "playdate=01/01/2020 00:00:00\n", NoRevive);
        // A play date in 2020 counts as a new day, so the end screen offers the daily bonus.
        // Afterwards the saved play date no longer holds 2020.
        Assert.Contains("text Message: <color=green>DAILY BONUS</color>", PlayUntilHit(game));
        string bonus = game.Do("tap AWESOME", "wait 0.5", "show");
        Assert.Contains("[ad] rewarded video watched", bonus);
        // The rewarded video adds the two bonus gems, which brings the shown count and the saved
        // count to 4.
        Assert.Contains("text DiamondsEndGame: 4", bonus);
        game.Quit();
        Assert.Equal("4", game.Pref("gems"));
        Assert.DoesNotContain("2020", game.Pref("playdate"));
    }

    [Theory]
    [InlineData("1 GEM", "gems=2\n", "text Diamonds: 1")]
    [InlineData("WATCH AD", "gems=2\n", "[ad] rewarded video watched")]
    public void AReviveGoesOnWithTheRoundsScore(string revive, string gems, string paid)
    {
        using GameRun game = new GameRun(Player + gems);
        // In the first case, a 1 GEM revive paid from 2 gems leaves 1 on screen. In the second
        // case, WATCH AD pays with a rewarded video instead. In both cases the new round keeps the
        // score of 7.
        PlayUntilHit(game);
        string again = game.Do("tap " + revive, "wait 2", "show");
        Assert.Contains(paid, again);
        Assert.Contains("scene Scene-Playing", again);
        Assert.Contains("text Score: 7", again);
        // Concatenating the board's cells lets Contains find an N anywhere on the last board
        // shown.
        Assert.Contains("N", string.Concat(GameRun.Board(again).Values));
        game.Quit();
    }

    [Fact]
    public void AtZeroGemsAGemReviveOffersToBuyGemsAndTheStoreDeclines()
    {
        using GameRun game = new GameRun(Player + "gems=0\n");
        PlayUntilHit(game);
        // The \\n is a literal backslash and n, as the message text is printed, not a line break.
        Assert.Contains("text Message: Not enough gems. Would you like to\\npurchase 20 gems for $0.99 USD?", game.Do("tap 1 GEM", "show"));
        Assert.Contains("[store] gems declined", game.Do("tap YES", "wait 1"));
        game.Quit();
    }

    [Theory]
    [InlineData("HOME", "29", "Scene-Menu", true)]
    [InlineData("RETRY", "29", "Scene-Playing", true)]
    [InlineData("RETRY", "0", "Scene-Playing", false)]
    public void HomeAndRetryShowAnInterstitialOnceTheCumulativeScoreReachesItsMark(string button, string cumulative, string scene, bool ad)
    {
        using GameRun game = new GameRun(Player + "cumulativescore=" + cumulative + "\n", NoRevive);
        PlayUntilHit(game);
        string next = game.Do("tap " + button, "wait 1", "show");
        Assert.Equal(ad, next.Contains("[ad] interstitial shown"));
        Assert.Contains("scene " + scene, next);
        game.Quit();
        Assert.Equal(ad ? "0" : "7", game.Pref("cumulativescore"));
    }

    [Fact]
    public void ANewlyAffordableCharacterSendsRetryToTheMenuOnce()
    {
        using GameRun game = new GameRun(Player + "gems=8\n", NoRevive);
        // The first RETRY after this setup goes to the menu. The second, after the same setup,
        // goes straight to play, so the detour to the menu happens only once.
        game.Do("wait 2", "tap <", "wait 1.5");
        PlayUntilHit(game);
        Assert.Contains("scene Scene-Menu", game.Do("tap RETRY", "wait 1", "show"));
        game.Do("wait 1", "tap <", "wait 1.5");
        PlayUntilHit(game);
        Assert.Contains("scene Scene-Playing", game.Do("tap RETRY", "wait 1", "show"));
        game.Quit();
    }

    [Fact]
    public void PausingARoundStopsTimeUntilResume()
    {
        using GameRun game = new GameRun(Player);
        game.Do("tap PLAY", "wait 3");
        string paused = game.Do("pause", "show");
        Assert.Contains("text PauseText: PAUSED", paused);
        // Five seconds of game time while paused must leave every board cell unchanged and print
        // no audio log.
        string still = game.Do("wait 5", "show");
        Assert.Equal(GameRun.Board(paused), GameRun.Board(still));
        Assert.DoesNotContain("[audio]", still);
        Assert.Contains("[megacool] recording", game.Do("tap RESUME"));
        // After RESUME, the board must change within 3 seconds of game time.
        Assert.NotEqual(GameRun.Board(still), GameRun.Board(game.Do("wait 3", "show")));
        game.Quit();
    }
}
