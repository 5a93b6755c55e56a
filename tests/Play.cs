using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Starts the game as the example does, types the commands and returns what it printed.</summary>
    public static string Run(string commands, bool cn = false, int ggtype = 0, Action beforeStart = null)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Host.Start(cn, ggtype);
            foreach (var line in commands.Split('\n')) Host.Run(line);
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    public static int Count(string text, string part) => text.Split(part).Length - 1;
}
