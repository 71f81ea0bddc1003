/*
 * Starts the scene named by the first argument ("game" when there is none), then passes each line
 * of standard input to Runner.Execute until it returns false or input ends. The scene is built and
 * Engine.Step is called once before the first command is read.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: builds a scene as Unity's loader would, then reads commands (README lists them).
/// Usage: Example game|editor [--data PATH]   (PATH: Application.persistentDataPath)
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var scene = args.Length > 0 ? args[0] : "game";

        // Starts at 1 because args[0] is the scene; with i + 1 < args.Length, a trailing --data
        // without a path is ignored.
        for (var i = 1; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                Application.persistentDataPath = args[i + 1];
            }
        }

        if (scene == "game")
        {
            GameScene.Build();
        }
        else if (scene == "editor")
        {
            EditorScene.Build();
        }
        else
        {
            Console.Error.WriteLine("Usage: Example game|editor [--data PATH]");
            return 2;
        }

        UnityEngine.Random.InitState(Environment.TickCount);
        Engine.Step();
        Console.WriteLine($"Scene '{scene}' started. Commands: click, toggle, slide, select, hover, leave, touch, drag, release, key, send, wait, screen, save, load, quit.");

        string line;

        while ((line = Console.ReadLine()) != null)
        {
            if (!Runner.Execute(line))
            {
                break;
            }
        }

        return 0;
    }
}
