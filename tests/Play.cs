using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Starts the game as the example does, types the commands and returns what it printed.</summary>
    public static string Run(string commands, bool cn = false, int ggtype = 0)
    {
        return Capture(() => { Host.Start(cn, ggtype); Type(commands); });
    }

    /// <summary>Goes on typing, without a fresh start.</summary>
    public static string More(string commands) => Capture(() => Type(commands));

    /// <summary>From the main menu into level n as a person plays: unlocked by a video if it is locked,
    /// chosen, its briefing skipped.</summary>
    public static string ToLevel(int n, bool cn = false, int ggtype = 0)
    {
        string unlock = n == 1 ? "" : $"tap {n}\nandroid onVideoComplete\n";
        return Run($"wait 1.5\nclick play\n{unlock}tap {n}\nclick levelplay\nwait 0.5\nclick skip\nwait 0.5", cn, ggtype);
    }

    static void Type(string commands)
    {
        foreach (var line in commands.Split('\n')) Host.Run(line);
    }

    /// <summary>What the game prints while play runs.</summary>
    public static string Capture(Action play)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>The active object with that name.</summary>
    public static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>The scene's object with that name, active or not.</summary>
    public static GameObject Any(string name) => Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    public static T Get<T>(string name) => Any(name).GetComponent<T>();

    public static int Count(string text, string part) => text.Split(part).Length - 1;
}
