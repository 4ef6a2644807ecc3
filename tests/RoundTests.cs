/*
 * Plays rounds through the board dump, which GameRun.Board turns into a map from (x, y) to one
 * cell letter: N for the hero, B for a bomb, X and * for an exploding bomb and its blast, G for a
 * gem, S for a shield, . for an empty tile. Tests poll that map in short waits until a wanted cell
 * shows up, then tap a tile with the tile command and read the result. Two tests fix the seed
 * passed to GameRun. A round ends with the recording-stopped line, which WaitFor waits on.
 */
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Starts from the returning player's preferences; with them PLAY shows a board within two
    /// seconds.
    /// </summary>
    const string Player = LaunchTests.Returning;

    static string Show(GameRun game) { return game.Do("show"); }

    /// <summary>Waits in half seconds until the board shows the cell; returns where.</summary>
    static (int x, int y) WaitForCell(GameRun game, char cell)
    {
        // Polls at most 120 times, about 60 seconds of game time, and returns the first match in
        // the dictionary's order.
        for (int i = 0; i < 120; i++)
            foreach (KeyValuePair<(int, int), char> c in GameRun.Board(game.Do("wait 0.5", "show")))
                if (c.Value == cell) return c.Key;
        Assert.Fail("no " + cell + " on the board");
        // Never reached, since Assert.Fail throws, but the method must return a value.
        return (0, 0);
    }

    [Fact]
    public void TheHeroJumpsToATappedTileButNotOntoABombNorDuringAJumpAndABlastEndsTheRound()
    {
        using GameRun game = new GameRun(Player);
        game.Do("tap PLAY", "wait 2");
        Assert.Equal('N', GameRun.Board(Show(game))[(3, 4)]);
        // From (3, 4), the tap on (1, 4) comes during the jump to (2, 4) and is ignored, so the
        // hero stops at (2, 4).
        string moved = game.Do("tile 2 4", "tile 1 4", "wait 1.2", "show");
        Assert.Equal('N', GameRun.Board(moved)[(2, 4)]);
        Assert.Equal('.', GameRun.Board(moved)[(1, 4)]);
        (int x, int y) bomb = WaitForCell(game, 'B');
        // Tapping the bomb's tile leaves the hero where it was.
        Assert.Equal('N', GameRun.Board(game.Do("tile " + bomb.x + " " + bomb.y, "wait 0.3", "show"))[(2, 4)]);
        string end = game.WaitFor("[megacool] recording stopped", "show");
        Assert.Contains("bubble Ninja: Ouch", end);
        Assert.Contains("[audio] Sound plays LongBombExplose", end);
        Assert.Contains("[audio] Sound plays ShortBombEplose", end);
        // Only the last score line is checked, so an earlier zero score does not count.
        Assert.DoesNotContain("text Score: 0\n", end.Substring(end.LastIndexOf("text Score:")));
        game.Quit();
    }

    [Fact]
    public void AGemOnTheBoardIsPickedUp()
    {
        using GameRun game = new GameRun(Player);
        game.Do("tap PLAY", "wait 2");
        (int x, int y) gem = WaitForCell(game, 'G');
        string picked = game.Do("tile " + gem.x + " " + gem.y, "wait 1.2", "show");
        Assert.Contains("[audio] Sound plays EatItem", picked);
        Assert.Contains("text Diamonds: 3", picked);
        game.Quit();
    }

    [Fact]
    public void AShieldTakesOneBlast()
    {
        using GameRun game = new GameRun(Player, seed: 3);
        game.Do("tap PLAY", "wait 2");
        (int x, int y) shield = WaitForCell(game, 'S');
        string board = game.Do("tile " + shield.x + " " + shield.y, "wait 1", "show");
        Dictionary<(int, int), char> before = GameRun.Board(board);
        // At most eight polls, half a second apart, look for a new bomb to stand beside.
        for (int i = 0; i < 8; i++)
        {
            Dictionary<(int, int), char> now = GameRun.Board(game.Do("wait 0.5", "show"));
            (int x, int y) fresh = now.FirstOrDefault(c => c.Value == 'B' && before[c.Key] != 'B').Key;
            before = now;
            // The test goes on only when the tile right of that bomb exists and is empty, so the
            // hero can land beside it.
            if (now[fresh] != 'B' || !now.TryGetValue((fresh.x + 1, fresh.y), out char next) || next != '.') continue;
            // Beside the bomb, the shield takes its blast: the hero says Oops and the round goes
            // on until a later blast says Ouch.
            string hit = game.Do("tile " + (fresh.x + 1) + " " + fresh.y, "wait 2", "show");
            Assert.Contains("bubble Ninja: Oops", hit);
            Assert.DoesNotContain("recording stopped", hit);
            Assert.Contains("bubble Ninja: Ouch", game.WaitFor("recording stopped", "show"));
            game.Quit();
            return;
        }
        Assert.Fail("no bomb to stand beside");
    }

    [Fact]
    public void AShortBombBlastsThreeCellsOfItsRowAndColumnAndALongOneTheWholeRowAndColumn()
    {
        using GameRun game = new GameRun(Player, seed: 3);
        game.Do("tap PLAY", "wait 2");
        HashSet<string> kinds = new HashSet<string>();
        // Polls every 0.1 seconds, up to 300 times, until both blast kinds have been seen.
        for (int i = 0; i < 300 && kinds.Count < 2; i++)
        {
            Dictionary<(int x, int y), char> board = GameRun.Board(game.Do("wait 0.1", "show"));
            (int x, int y)[] bombs = board.Where(c => c.Value == 'X').Select(c => c.Key).ToArray();
            HashSet<(int x, int y)> blast = board.Where(c => c.Value == '*').Select(c => c.Key).ToHashSet();
            // Only dumps with exactly one exploding bomb and some blast cells are judged, so
            // blasts of two bombs never mix.
            if (bombs.Length != 1 || blast.Count == 0) continue;
            (int x, int y) bomb = bombs[0];
            // Cells sharing exactly one coordinate with the bomb, its row and column without
            // itself, that are empty or blasted.
            IEnumerable<(int x, int y)> lines = board.Keys.Where(c => (c.x == bomb.x) != (c.y == bomb.y) && (board[c] == '.' || board[c] == '*'));
            // For a bomb at (2, 3), a short blast must match those cells among (1, 3), (3, 3), (2,
            // 2), (2, 4); a long one all of them in row 3 and column 2.
            if (blast.SetEquals(lines.Where(c => Math.Abs(c.x - bomb.x) + Math.Abs(c.y - bomb.y) == 1))) kinds.Add("short");
            else if (blast.SetEquals(lines)) kinds.Add("long");
            else Assert.Fail("a blast off the bomb's lines at " + bomb);
        }
        Assert.Equal(2, kinds.Count);
        game.Quit();
    }
}
