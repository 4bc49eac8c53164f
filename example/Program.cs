using System;
using UnityEngine;

/// <summary>
/// Starts a scene (game, grid or demo), prints the screen, then runs one command a line from standard
/// input until quit or the end of input, printing the screen after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "game";
        if (scene != "game" && scene != "grid" && scene != "demo")
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- [game|grid|demo]");
            Environment.Exit(1);
        }
        string prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
        // As the engine does, each start seeds Random afresh (the tests keep the host's fixed seed).
        Commands.Start(scene, string.IsNullOrEmpty(prefsPath) ? "playerprefs.txt" : prefsPath, () => UnityEngine.Random.InitState(Environment.TickCount));
        Console.WriteLine(Commands.Print());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == "")
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string said = Commands.Execute(line);
            if (said != "")
            {
                Console.WriteLine(said);
            }
            Console.WriteLine(Commands.Print());
        }
        EngineHost.Quit();
    }
}
