/*
 * Checks that tapping ACCEPT or DECLINE at first launch reaches the menu, stores GDPR as 1 or 2,
 * and decides whether opening the credits prints an analytics event.
 */
using Xunit;

public class ConsentTests
{
    [Theory]
    [InlineData("ACCEPT", "1", true)]
    [InlineData("DECLINE", "2", false)]
    public void TheAnswerIsKeptAndAnalyticsFollowIt(string answer, string stored, bool events)
    {
        using GameRun game = new GameRun("numberofsessions=1\n");
        Assert.Contains("scene Scene-Menu", game.Do("tap " + answer, "wait 2", "show"));
        Assert.Equal(events, game.Do("tap CREDITS", "wait 1").Contains("[analytics] View_Credits"));
        game.Quit();
        Assert.Equal(stored, game.Pref("GDPR"));
    }
}
