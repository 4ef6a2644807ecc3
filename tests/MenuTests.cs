/*
 * Checks the main menu of a player who has consented and finished the name screen, starting each
 * run from the Named preferences. Each test taps and waits, then reads the printed dump of texts,
 * buttons, bubbles and audio, store, url and quit markers. Some tests also read preferences
 * through Pref after Quit, which shows what the menu actions saved. Remote settings enter through
 * GameRun's second argument, which decides the gem price of a character.
 */
using Xunit;

public class MenuTests
{
    /// <summary>
    /// No japanesename here, and the menu greets with the plain line rather than a welcome back.
    /// </summary>
    const string Named = "GDPR=1\nnumberofsessions=1\ncompletedninjascreen=1\n";

    [Fact]
    public void TheMenuGreetsTogglesSoundShowsCreditsRatesOffersNoAdsAndShowsTheVersion()
    {
        using GameRun game = new GameRun(Named);
        string menu = game.Do("wait 2", "show");
        Assert.Contains("bubble Character: Yo! Let's go!", menu);
        Assert.Contains("text GameVersion: 1.0.7", menu);
        // The first tap stops the music and swaps the icon to SoundOff; the second starts the menu
        // music again.
        string muted = game.Do("tap Sound", "wait 1", "show");
        Assert.Contains("[audio] Music stops", muted);
        Assert.Contains("image Sound: SoundOff", muted);
        Assert.Contains("[audio] Music plays Menu", game.Do("tap Sound", "wait 1"));
        string credits = game.Do("tap CREDITS", "wait 1", "show");
        Assert.Contains("text CreditsText", credits);
        Assert.DoesNotContain("button Play", credits);
        // No wait is needed: Play is listed again right after BACK closes the credits.
        Assert.Contains("button Play", game.Do("tap BACK", "show"));
        Assert.Contains("[url] market://details?id=com.example.game", game.Do("tap RATE US", "wait 1"));
        Assert.Contains("text Message: Would you like to remove ads\\nfor $2.99 USD?", game.Do("tap NO ADS", "wait 1", "show"));
        // YES hands off to the store, which declines here, so the button keeps its NO ADS label
        // and removeads is saved as 0.
        string declined = game.Do("tap YES", "wait 1", "show");
        Assert.Contains("[store] remove ads declined", declined);
        // The trailing newline makes the match end at the label, so nothing may follow NO ADS on
        // that line.
        Assert.Contains("button NoAds: NO ADS\n", declined);
        game.Quit();
        Assert.Equal("0", game.Pref("removeads"));
    }

    [Fact]
    public void TheBackKeyClosesCreditsThenADialogElseAsksToQuit()
    {
        using GameRun game = new GameRun(Named);
        game.Do("wait 2", "tap CREDITS", "wait 1");
        // The first back closes the credits and brings the Play button back.
        Assert.Contains("button Play", game.Do("back", "show"));
        game.Do("tap NO ADS", "wait 1");
        // With the ads dialog open, back closes it without reaching the store.
        string closed = game.Do("back", "wait 1", "show");
        Assert.DoesNotContain("text Message", closed);
        Assert.DoesNotContain("[store]", closed);
        // With nothing open, back asks to quit; the quit marker may show in either the YES output
        // or Quit's, so both are joined.
        Assert.Contains("text Message: Would you like to quit the game?", game.Do("back", "show"));
        Assert.Contains("[quit]", game.Do("tap YES") + game.Quit());
    }

    [Fact]
    public void NextAndPreviousWrapAndALockedCharacterTellsWhatItCosts()
    {
        using GameRun game = new GameRun(Named);
        // Going back from the starting character reaches Panda Sama, 73 gems short, with Play
        // disabled; one > returns to a playable character, another reaches Iron Boy, 6 short.
        string panda = game.Do("wait 2", "tap <", "wait 1.5", "show");
        Assert.Contains("bubble Character: Collect 73 more gems\\nto unlock Panda Sama.", panda);
        Assert.Contains("button Play: PLAY (not interactable)", panda);
        Assert.Contains("button Play: PLAY\n", game.Do("tap >", "wait 1.5", "show"));
        Assert.Contains("bubble Character: Collect 6 more gems\\nto unlock Iron Boy.", game.Do("tap >", "wait 1.5", "show"));
        game.Quit();
    }

    /// <summary>
    /// Columns are remote overrides, expected price and gems left from 10: no override costs 8 and
    /// leaves 2, priceIronBoy=3 costs 3 and leaves 7.
    /// </summary>
    [Theory]
    [InlineData("", "8", "2")]
    [InlineData("priceIronBoy=3\n", "3", "7")]
    public void AnAffordableCharacterIsUnlockedForGemsAtItsRemotePrice(string remote, string price, string left)
    {
        using GameRun game = new GameRun(Named + "gems=10\n", remote);
        Assert.Contains("bubble Character: Unlock me now!", game.Do("wait 2", "show"));
        Assert.Contains("text Message: Would you like to unlock Iron Boy\\nfor " + price + " gems?", game.Do("tap PLAY", "wait 1", "show"));
        Assert.Contains("scene Scene-Tutorial", game.Do("tap YES", "wait 1", "show"));
        game.Quit();
        Assert.Equal(left, game.Pref("gems"));
        // Iron Boy is stored under character-Robot with value Robot, and lastplayedcharacter
        // becomes 2.
        Assert.Equal("Robot", game.Pref("character-Robot"));
        Assert.Equal("2", game.Pref("lastplayedcharacter"));
    }

    [Fact]
    public void TheTutorialCanBeTappedAfterThreeSecondsAndOpensTheRound()
    {
        using GameRun game = new GameRun(Named);
        // One second after PLAY the panel refuses taps; 2.5 seconds later, past the three-second
        // mark, it shows Tap to start and a tap opens the round.
        Assert.Contains("! Panel is not interactable", game.Do("wait 2", "tap PLAY", "wait 1", "tap Panel"));
        Assert.Contains("text TapText: Tap to start", game.Do("wait 2.5", "show"));
        Assert.Contains("scene Scene-Playing", game.Do("tap Panel", "wait 1", "show"));
        game.Quit();
        Assert.Equal("1", game.Pref("showtutorial"));
    }

    [Fact]
    public void ResumingTheAppInTheMenuWelcomesThePlayerBack()
    {
        using GameRun game = new GameRun(Named + "japanesename=MEKUTO\n");
        // Eight seconds in the menu, then a pause and resume, switch the greeting to welcome back
        // with the saved name.
        game.Do("wait 8", "pause", "resume");
        Assert.Contains("bubble Character: Welcome back,\\nMEKUTO!", game.Do("wait 1", "show"));
        game.Quit();
    }
}
