// The host's part: project settings, the scenes built in code from the game's scripts with
// placeholder assets, and the start of the console player.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Console.WriteLine(ConsolePlayer.Help);
        ConsolePlayer.Run(args.Length > 0 ? args[0] : "Intro", Console.In);
    }
}
