/*
 * Drives whole game runs through GameRun, feeding scripted commands and checking the text they
 * print, to pin down which scene a launch opens for a given saved preferences text. The first test
 * carries the preferences written by one run into a second run, so a name saved there must still
 * greet the player next time. Returning is the preferences text that RoundTests also starts from.
 */
using Xunit;

public class LaunchTests
{
    /// <summary>
    /// Key=value lines split by newlines: consent answered, several sessions, name screen done and
    /// a saved name.
    /// </summary>
    public const string Returning = "GDPR=1\nnumberofsessions=3\nshowtutorial=5\ncompletedninjascreen=1\njapanesename=MEKUTO\n";

    [Fact]
    public void FirstLaunchOpensTheNameScreenAndASecondOneTheMenuWithTheSavedName()
    {
        string prefs;
        using (GameRun first = new GameRun())
        {
            Assert.Contains("scene Scene-NinjaName", first.Do("show"));
            first.Do("type Ken", "wait 3", "tap BACK", "wait 1", "tap ACCEPT", "wait 2");
            // Prefs is read only after Quit, and that text becomes the second run's preferences
            // file.
            first.Quit();
            prefs = first.Prefs;
        }
        using GameRun second = new GameRun(prefsFile: prefs);
        string menu = second.Do("wait 2", "show");
        Assert.Contains("scene Scene-Menu", menu);
        // The dump prints line breaks as a literal backslash-n, hence the doubled backslash in the
        // C# string.
        Assert.Contains("bubble Character: Welcome back,\\nMEKUTO!", menu);
        second.Quit();
    }

    /// <summary>
    /// A session count or a finished name screen alone still leads to consent; a GDPR value (2
    /// here) goes straight to the menu.
    /// </summary>
    [Theory]
    [InlineData("numberofsessions=1\n", "Scene-GDPR")]
    [InlineData("completedninjascreen=1\n", "Scene-GDPR")]
    [InlineData("numberofsessions=1\nGDPR=2\n", "Scene-Menu")]
    public void LaterLaunchesAskForConsentUntilItIsAnswered(string prefs, string scene)
    {
        using GameRun game = new GameRun(prefs);
        Assert.Contains("scene " + scene, game.Do("show"));
        game.Quit();
    }

    [Fact]
    public void AReturningPlayerWithoutANameGetsTheFunStuffButtonToTheNameScreen()
    {
        using GameRun game = new GameRun("GDPR=1\nnumberofsessions=1\n");
        string menu = game.Do("wait 2", "show");
        Assert.Contains("bubble Character: Fun stuff inside ;-)", menu);
        // With no name saved, Play is not listed, and FUN STUFF is the way to the name screen;
        // BACK returns to the menu.
        Assert.DoesNotContain("button Play", menu);
        Assert.Contains("scene Scene-NinjaName", game.Do("tap FUN STUFF", "wait 1", "show"));
        Assert.Contains("scene Scene-Menu", game.Do("tap BACK", "wait 1", "show"));
        game.Quit();
    }
}
