// Starts the game on the engine stand-in: dotnet run --project example [--cn] [--ggtype N] [FILE]
// and reads commands, one a line, from FILE or standard input (see README.md).
using System;
using System.IO;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        bool cn = false;
        int ggtype = 0;
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--cn") cn = true;
            else if (args[i] == "--ggtype") ggtype = int.Parse(args[++i]);
            else input = new StreamReader(args[i]);
        }
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Console.WriteLine("commands: wait S | click NAME | tap NAME | press, hold, release NAME | axis NAME VALUE | goto NAME | android METHOD | menu PATH | look [NAME]");
        Host.Start(cn, ggtype);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            try { Host.Run(line); }
            catch (FormatException) { Console.WriteLine("a number was expected: " + line); }
        }
    }
}
