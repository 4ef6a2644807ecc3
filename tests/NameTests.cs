/*
 * Checks the name screen that a run with no preferences opens on. Typing a name reveals, after a
 * delay, its rendering in katakana and romaji, and that result is saved along with the flag that
 * the screen was done. A name with anything but letters brings a dialog instead and saves nothing.
 * Leaving the screen on a first launch goes on to the consent scene.
 */
using Xunit;

public class NameTests
{
    [Fact]
    public void AValidNameIsTypedOutInKatakanaAndRomajiSavedAndShared()
    {
        using GameRun game = new GameRun();
        // Half a second after typing, the romaji line is not out yet; two seconds later the full
        // result shows and the recording has stopped.
        string typing = game.Do("type Ken", "wait 0.5", "show");
        Assert.DoesNotContain("text ResultNameRomaji: (ME KU TO)", typing);
        string result = game.Do("wait 2", "show");
        Assert.Contains("text ResultText: My name (Ken) in Japanese is...", result);
        Assert.Contains("text ResultNameKatakana: メクト", result);
        Assert.Contains("text ResultNameRomaji: (ME KU TO)", result);
        Assert.Contains("[megacool] recording stopped", result);
        // HOW? swaps the result for an explanation, and BACK brings the result back.
        Assert.Contains("text ExplanationText", game.Do("tap HOW?", "show"));
        Assert.Contains("text ResultText", game.Do("tap BACK", "show"));
        Assert.Contains("[share] My name in #Japanese is:  myninjaname", game.Do("tap SHARE"));
        Assert.Contains("scene Scene-GDPR", game.Do("tap BACK", "wait 1", "show"));
        game.Quit();
        Assert.Equal("MEKUTO", game.Pref("japanesename"));
        Assert.Equal("1", game.Pref("completedninjascreen"));
    }

    [Fact]
    public void ANameWiderThanTheFieldIsReadWhole()
    {
        using GameRun game = new GameRun();
        // The whole typed name is echoed in the result even when it is wider than the input field.
        Assert.Contains("text ResultText: My name (Christopherson) in Japanese is...", game.Do("type Christopherson", "wait 3", "show"));
        game.Quit();
        // The saved romaji joins the syllables without spaces, as MEKUTO does for Ken's (ME KU
        // TO).
        Assert.Equal("MIRISHIKIARICHIMONORIKUSHIARIMOTO", game.Pref("japanesename"));
    }

    [Fact]
    public void ANameOfOtherThanLettersIsRefusedByADialog()
    {
        using GameRun game = new GameRun();
        // A digit in the name brings the one word dialog instead of a result; TRY AGAIN closes it.
        string refused = game.Do("type K3n", "wait 1", "show");
        Assert.Contains("text Message: Please enter <color=red>one word</color>", refused);
        Assert.DoesNotContain("text ResultText", refused);
        Assert.DoesNotContain("text Message", game.Do("tap TRY AGAIN", "show"));
        game.Quit();
        Assert.Null(game.Pref("japanesename"));
    }
}
