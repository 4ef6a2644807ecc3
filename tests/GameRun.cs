using System.Diagnostics;
using System.Text;
using Xunit;

/// <summary>
/// Runs the game as its own process, as a fresh launch on a phone, with its own PlayerPrefs file,
/// and talks to it through its typed commands.
/// </summary>
public sealed class GameRun : IDisposable
{
    readonly Process process;
    readonly StringBuilder errors = new StringBuilder();
    public readonly string Prefs;
    public readonly StringBuilder Log = new StringBuilder();

    public GameRun(string prefs = "", string remote = null, string prefsFile = null, int seed = 1)
    {
        Prefs = prefsFile ?? Path.GetTempFileName();
        if (prefsFile == null) File.WriteAllText(Prefs, prefs);
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        start.Environment["GAME_PLAYERPREFS"] = Prefs;
        start.Environment["GAME_SEED"] = seed.ToString();
        if (remote != null)
        {
            string remoteFile = Path.GetTempFileName();
            File.WriteAllText(remoteFile, remote);
            start.Environment["GAME_REMOTE_SETTINGS"] = remoteFile;
        }
        process = Process.Start(start);
        process.ErrorDataReceived += (sender, e) => { lock (errors) errors.AppendLine(e.Data); };
        process.BeginErrorReadLine();
    }

    /// <summary>Sends the commands, one a line, and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("# done");
        process.StandardInput.Flush();
        for (string line = process.StandardOutput.ReadLine(); line != null && line != "> # done"; line = process.StandardOutput.ReadLine())
            output.AppendLine(line);
        Log.Append(output);
        return output.ToString();
    }

    /// <summary>Runs the commands every half second of game time until their output holds the text; returns all they printed.</summary>
    public string WaitFor(string text, params string[] each)
    {
        string output = string.Empty;
        for (int i = 0; i < 240 && !output.Contains(text); i++) output += Do(new[] { "wait 0.5" }.Concat(each).ToArray());
        Assert.Contains(text, output);
        return output;
    }

    /// <summary>Ends the input, which quits the game, and returns what it printed then.</summary>
    public string Quit()
    {
        process.StandardInput.Close();
        string rest = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        lock (errors) Assert.DoesNotContain("exception", errors.ToString());
        return rest;
    }

    public string Pref(string key)
    {
        return File.ReadAllLines(Prefs).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault();
    }

    /// <summary>The board of the last `show` in the output, cells by (x, y).</summary>
    public static Dictionary<(int, int), char> Board(string output)
    {
        Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
        foreach (string line in output.Split('\n').Where(l => l.StartsWith("board ") && char.IsDigit(l[6])))
        {
            string[] parts = line.Trim().Split(' ');
            for (int x = 0; x < parts[2].Length; x++) cells[(x, int.Parse(parts[1]))] = parts[2][x];
        }
        return cells;
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
    }
}
