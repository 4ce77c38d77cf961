// Starts the game as the device would: loads the scene, then reads one command a line from standard input and
// prints the status line after each. Saved settings live in a file (--prefs FILE, default example.prefs.json in the
// current folder); --seed N seeds the game's random numbers (default 1).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "example.prefs.json";
        int seed = 1;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
            {
                prefs = args[i + 1];
            }
            else if (args[i] == "--seed")
            {
                seed = int.Parse(args[i + 1]);
            }
        }
        Host.Load(prefs, seed);
        Console.WriteLine(Host.Status());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                Console.WriteLine(Host.Execute(line));
            }
        }
        return 0;
    }
}
