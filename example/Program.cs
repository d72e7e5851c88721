// The start: builds the scene "SnakeWar" as the engine would load it, then reads typed commands.
using System;
using UnityEngine;

namespace SnakeWarExample
{
    public static class Program
    {
        public static int Main()
        {
            EngineHost.Boot();
            Scene.Load();
            Console.WriteLine(Shell.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                Console.WriteLine(Shell.Run(line));
                if (EngineHost.QuitRequested) break;
            }
            return 0;
        }
    }
}
