// The example that does Unity's part: it sets the screen, registers the scenes, starts the ranking
// stand-in and loads "Title", then takes a player's commands from standard input, one a line,
// running frames between them. What the stand-ins record is printed as it happens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Holds the local ranking server made by Start when no --server option is given; it stays null
    /// when a URL is given.
    /// </summary>
    static RankingServer server;

    public static void Main(string[] args)
    {
        Engine.Echo = true;
        Start(args);
        string line;
        // Reading stops at the end of input or when Command returns false, which only "quit" does.
        while ((line = Console.ReadLine()) != null && Command(line)) { }
        server?.Dispose();
    }

    // Options: --korean, --offline, --screen WxH, --server URL.
    public static void Start(params string[] args)
    {
        Application.systemLanguage = args.Contains("--korean") ? SystemLanguage.Korean : SystemLanguage.Japanese;
        Application.internetReachability = args.Contains("--offline") ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        // The value is split on 'x', so "720x1280" gives a width of 720 and a height of 1280.
        var screen = Option(args, "--screen", "1080x1920").Split('x');
        Screen.width = int.Parse(screen[0]);
        Screen.height = int.Parse(screen[1]);
        // Start can run more than once, so the previous run's server is disposed before a new one
        // may be made.
        server?.Dispose();
        server = null;
        // Without --server, a new RankingServer is made and its Url is used; with it, no server is
        // made.
        Scenes.ServerURL = Option(args, "--server", null) ?? (server = new RankingServer()).Url;
        Scenes.Register();
        Engine.Records.Clear();
        Engine.Load("Title");
        Engine.Frame();
    }

    static string Option(string[] args, string name, string otherwise)
    {
        int i = Array.IndexOf(args, name);
        // Returns the word that follows the flag, so a flag given as the last argument falls back
        // to the default.
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : otherwise;
    }

    public static bool Command(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless and a blank line gives no words;
        // FirstOrDefault then yields null, which does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap": Tap(words[1]); Frames(1); break;
            case "flick": Flick(float.Parse(words[1]), float.Parse(words[2])); break;
            case "escape": Engine.Key(KeyCode.Escape); Frames(1); break;
            case "pause": Engine.Pause(true); Frames(1); break;
            case "resume": Engine.Pause(false); Frames(1); break;
            // Seconds become whole frames by truncation: with a step of 0.1 s, "wait 0.35" runs 3
            // frames.
            case "wait": Frames((int)(float.Parse(words[1]) / Engine.Step)); break;
            // Only objects without a parent are printed directly; Show reaches the rest by
            // recursion.
            case "show": foreach (var root in Engine.Live().Where(g => g.transform.parent == null)) { Show(root, ""); } break;
            case "quit": return false;
            case null: break;
            default: Console.WriteLine("commands: tap NAME, flick DX DY, escape, pause, resume, wait SECONDS, show, quit"); break;
        }
        return true;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) { Engine.Frame(); }
    }

    static void Tap(string name)
    {
        // Finds the first live object that has a Button and the given name. Its target must have a
        // public method with that name and no parameters, because the method is invoked by
        // reflection.
        var button = Engine.Live().Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.name == name);
        // In the stage scenes Scenes.EventSystem is null, so this check is skipped there.
        if (button == null) { Engine.Log("no button " + name + " on screen"); }
        else if (Scenes.EventSystem != null && !Scenes.EventSystem.activeSelf) { Engine.Log("the buttons are off"); }
        else { button.target.GetType().GetMethod(name).Invoke(button.target, null); }
    }

    // A quick swipe from the screen's centre, a frame for each phase.
    static void Flick(float dx, float dy)
    {
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var end = new Vector2(centre.x + dx, centre.y + dy);
        // Each phase gets its own frame, so the game's Update sees Began, Moved and Ended in turn.
        // CtrlGame counts it as a flick only if Ended comes within 0.25 s of Began and the move is
        // longer than 100 pixels.
        Engine.Touch(TouchPhase.Began, centre);
        Engine.Frame();
        Engine.Touch(TouchPhase.Moved, end);
        Engine.Frame();
        Engine.Touch(TouchPhase.Ended, end);
        Engine.Frame();
    }

    // A row of one-character sprites prints as one number, its highest child first.
    static void Show(GameObject go, string indent)
    {
        // Inactive children are left out, both from the printout and from the digit check.
        var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).Where(c => c.activeSelf).ToList();
        var text = indent + go.name;
        var sprite = go.GetComponent<Image>()?.sprite;
        if (sprite != null) { text += " [" + sprite.name + "]"; }
        if (go.GetComponent<Rigidbody>() != null) { text += $" at {go.transform.position.x:0.0},{go.transform.position.y:0.0}"; }
        // A child counts as a digit only if it is a leaf, and its value is its sprite's name.
        var digits = children.Select(c => c.transform.childCount == 0 ? c.GetComponent<Image>()?.sprite?.name : null).ToList();
        // Five leaves with the sprites "3","2","1","0","0" in child order print as "00123". A row
        // that holds a longer name, or any child with children of its own, is printed as a tree
        // instead.
        if (children.Count > 1 && digits.All(d => d?.Length == 1))
        {
            Console.WriteLine(text + ": " + string.Concat(Enumerable.Reverse(digits)));
            return;
        }
        Console.WriteLine(text);
        foreach (var child in children) { Show(child, indent + "  "); }
    }
}
