// The Unity player's part for the typed commands: input, the Android side's calls, the editor's
// menu, and "look", which prints what a person would see or hear.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>A fresh engine with the game's scenes, the main menu loaded.</summary>
    public static void Start(bool cn, int ggtype)
    {
        Engine.Reset();
        Scenes.cn = cn;
        Scenes.Register();
        Engine.ggtype = ggtype;
        UnityEngine.SceneManagement.SceneManager.LoadScene("mainmenu");
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Splits into at most two pieces, the command word and everything after it, so an argument
        // may hold spaces: "axis Mouse X 0.5" gives "axis" and "Mouse X 0.5".
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Empty lines and lines whose first word starts with # do nothing, so a command file can
        // carry remarks.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string cmd = words[0], arg = words.Length > 1 ? words[1].Trim() : "";
        // Looked up before the switch for every command; goto tries the tag first and falls back
        // to the name, all other commands go by name only.
        GameObject target = cmd == "goto" ? GameObject.FindGameObjectWithTag(arg) ?? GameObject.Find(arg) : GameObject.Find(arg);
        switch (cmd)
        {
            case "wait":
                // Invariant culture, so "0.5" parses on any system locale; a bad number throws
                // FormatException, which Program's reading loop reports.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return;
            case "look":
                Look(arg);
                return;
            case "click":
                var button = target?.GetComponent<Button>();
                if (button == null) { Console.WriteLine("no active button named " + arg); return; }
                button.onClick.Invoke();
                break;
            case "tap":
                if (target == null) { Console.WriteLine("nothing active named " + arg); return; }
                // Tap puts the mouse at the object's world position and holds mouse0 down for
                // exactly one frame.
                Input.mousePosition = target.transform.position;
                Input.Press("mouse0");
                Engine.Frame();
                Input.Release("mouse0");
                break;
            case "press":
            case "hold":
                Input.Press(arg);
                Engine.Frame();
                // Press releases after one frame; hold leaves the input down until a later release
                // command.
                if (cmd == "press") Input.Release(arg);
                break;
            case "release":
                Input.Release(arg);
                break;
            case "axis":
                var parts = arg.Split(' ');
                // The last word is the value and the words before it form the axis name: "Mouse X
                // 0.5" sets axis "Mouse X" to 0.5.
                Input.SetAxis(string.Join(" ", parts.Take(parts.Length - 1)), float.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture));
                break;
            case "goto":
                var player = GameObject.FindGameObjectWithTag("Player");
                if (target == null || player == null) { Console.WriteLine("nothing active named " + arg); return; }
                player.transform.position = target.transform.position;
                // Velocity is cleared so the teleported player does not carry its old motion away
                // from the target.
                player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                break;
            case "android":
                var ad = GameObject.Find("ADManager");
                if (ad == null) { Console.WriteLine("no ADManager"); return; }
                // SendMessage calls the named method on the ADManager object's scripts, standing
                // in for the Android side's callbacks.
                ad.SendMessage(arg);
                break;
            case "menu":
                // Scans every static method, public or not, of ADManager's assembly for a MenuItem
                // attribute whose path equals the argument, such as "SDKTool/清除".
                var item = typeof(ADManager).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .FirstOrDefault(m => m.GetCustomAttribute<UnityEditor.MenuItemAttribute>()?.path == arg);
                if (item == null) { Console.WriteLine("no menu item " + arg); return; }
                item.Invoke(null, null);
                return;
            default:
                Console.WriteLine("unknown command: " + cmd);
                return;
        }
        // Input commands fall through to here and run the engine for 0.05 s so their effects show
        // before the next line; wait, look, menu and failed lookups return early and skip this.
        Engine.Run(0.05f);
    }

    static void Look(string name)
    {
        // With no name, every active root object is printed, followed by the GUI lines and gizmos;
        // with a name, only that object's subtree is printed.
        var roots = name == "" ? Engine.Roots.Where(g => g.activeSelf).ToArray() : new[] { GameObject.Find(name) };
        if (roots[0] == null) { Console.WriteLine("nothing active named " + name); return; }
        foreach (var r in roots) Print(r.transform, 0);
        if (name != "") return;
        // GUI entries ending in "alpha 0.00" are left out as fully transparent.
        foreach (var g in Engine.gui.Where(g => !g.EndsWith("alpha 0.00"))) Console.WriteLine("GUI " + g);
        foreach (var g in Engine.DrawGizmos()) Console.WriteLine("gizmo " + g);
    }

    static void Print(Transform t, int depth)
    {
        var g = t.gameObject;
        string s = new string(' ', depth * 2) + g.name;
        foreach (var c in g.GetComponents<Component>())
        {
            if (c is Text text) s += " text \"" + text.text + "\"";
            if (c is Image image) s += $" image fill {image.fillAmount:0.00} alpha {image.color.a:0.00}";
            if (c is AudioSource audio) s += $" sound{(audio.mute ? " muted" : "")} plays {audio.plays}";
            if (c is Animation animation && animation.played.Count > 0) s += " played " + string.Join(",", animation.played);
            if (c is Animator animator) s += " animator " + string.Join(" ", animator.parameters.Select(p => p.Key + "=" + (p.Value is float f ? f.ToString("0.00", CultureInfo.InvariantCulture) : p.Value)));
        }
        // Position and rotation are printed only for transforms flagged as moved; the others print
        // their name and components alone.
        if (t.moved) s += $" at {t.position} rotation {t.rotation.eulerAngles}";
        Console.WriteLine(s);
        // Only active children are visited, so an inactive object hides its whole subtree.
        foreach (Transform c in t) if (c.gameObject.activeSelf) Print(c, depth + 1);
    }
}
