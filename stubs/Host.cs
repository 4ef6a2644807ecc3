// Stand-in for the phone the game runs on: opens Scene-Startup and plays the typed commands of
// standard input (see README) as a player's taps, keys and app switches; ends at its end.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using VikingCrewTools.UI;

public static class Host
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.pendingScene = "Scene-Startup";
        do Engine.Frame(); while (Engine.pendingScene != null);
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null) Run(line.Trim());
        Engine.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
        Engine.Log("quit", "the run ends");
    }

    static void Run(string line)
    {
        Console.WriteLine("> " + line);
        string[] words = line.StartsWith("#") ? new[] { "#" } : line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "wait":
                for (int i = (int)Math.Round(float.Parse(arg) / Engine.FrameTime); i > 0 && !Engine.quitRequested; i--) Engine.Frame();
                break;
            case "tap":
                Button button = Visible<Button>().FirstOrDefault(b => b.name == arg) ?? Visible<Button>().FirstOrDefault(b => Label(b) == arg);
                if (button == null) Console.WriteLine("! no button " + arg);
                else if (!button.interactable) Console.WriteLine("! " + arg + " is not interactable");
                else Act(button.onClick.Invoke);
                break;
            case "tile":
                TileBehaviours tile = Visible<TileBehaviours>().FirstOrDefault(t => t.x + " " + t.y == arg);
                if (tile == null) Console.WriteLine("! no tile " + arg);
                else Act(() => tile.SendMessage("OnTap"));
                break;
            case "type":
                InputField field = Visible<InputField>().FirstOrDefault();
                if (field == null) Console.WriteLine("! no input field");
                else Act(() => { field.text = arg; field.onEndEdit.Invoke(arg); });
                break;
            case "back":
                Act(Input.PressEscape);
                break;
            case "pause":
            case "resume":
                Act(() => Engine.Broadcast("OnApplicationPause", words[0] == "pause"));
                break;
            case "show":
                Show();
                break;
            case "quit":
                Engine.quitRequested = true;
                break;
            case "":
            case "#":
                break;
            default:
                Console.WriteLine("! unknown command " + line);
                break;
        }
    }

    /// <summary>The player's action happens in the next frame, before its Updates.</summary>
    static void Act(Action action)
    {
        Engine.input = action;
        Engine.Frame();
    }

    /// <summary>Active in the hierarchy and under no disabled Canvas.</summary>
    static bool IsVisible(Component c)
    {
        if (!c.gameObject.activeInHierarchy) return false;
        for (Transform t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled) return false;
        return true;
    }

    static T[] Visible<T>() where T : Component
    {
        return Engine.Components().OfType<T>().Where(IsVisible).ToArray();
    }

    static string Label(Component c)
    {
        Text text = c.GetComponentsInChildren<Text>().FirstOrDefault();
        return text == null ? null : text.text;
    }

    static string OneLine(string text) { return text.Replace("\n", "\\n"); }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneName);
        foreach (Component c in Visible<Component>())
        {
            if (c is Text text && text.text.Length > 0 && !(text.transform.parent && text.transform.parent.GetComponent<Button>()))
                Console.WriteLine("text " + c.name + ": " + OneLine(text.text));
            else if (c is Button button) Console.WriteLine("button " + c.name + (Label(button) == null ? "" : ": " + OneLine(Label(button))) + (button.interactable ? "" : " (not interactable)"));
            else if (c is InputField) Console.WriteLine("input " + c.name);
            else if (c is Image image && image.sprite != null) Console.WriteLine("image " + c.name + ": " + image.sprite.name);
        }
        foreach (SpeechBubbleManager.Bubble bubble in SpeechBubbleManager.Instance.Visible)
            Console.WriteLine("bubble " + bubble.speaker.name + ": " + OneLine(bubble.text));
        GamePlay board = Singleton<GamePlay>.Instance;
        if (!board) return;
        Vector3[] blasts = Visible<ReturnPoolsManager>().Select(r => r.transform.position).ToArray();
        for (int y = board.columns - 1; y >= 0; y--)
        {
            string row = string.Empty;
            for (int x = 0; x < board.rows; x++)
            {
                Vector3 cell = board.GetPositionFromIndex(x, y);
                char c = Cell(board, x, y);
                row += c == '.' && blasts.Any(p => Math.Abs(p.x - cell.x) < 0.01f && Math.Abs(p.y - cell.y) < 0.01f) ? '*' : c;
            }
            Console.WriteLine("board " + y + " " + row);
        }
        Console.WriteLine("board   " + string.Concat(Enumerable.Range(0, board.rows)));
    }

    static char Cell(GamePlay board, int x, int y)
    {
        switch (board.GetTypeIndexItem(x, y))
        {
            case Enums.ItemIndex.Bombs:
                return board.GetTransformAtIndex(x, y).GetComponent<SkeletonAnimation>().AnimationState.Current.Animation == Enums._BombAnimation[1] ? 'X' : 'B';
            case Enums.ItemIndex.Player: return 'N';
            case Enums.ItemIndex.PlayerMoving: return 'n';
            case Enums.ItemIndex.Items: return board.GetTransformAtIndex(x, y).GetComponent<ItemsBehaviours>().itemGame == Enums.ItemGame.Diamonds ? 'G' : 'S';
            default: return '.';
        }
    }
}
