// The start: stands in for the Unity player. It builds the game's scenes from its own classes,
// runs the engine stand-in's frame loop and turns typed commands into touches, keys and contacts.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Start(args.Length > 0 ? args[0] : "game.prefs");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Host.Execute(line);
        return 0;
    }
}
