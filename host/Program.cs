// The start: builds the named scene, then plays the engine's part with the commands typed on standard input.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            Engine.LoadSceneNow(args.Length > 0 ? args[0] : "Game");
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Commands.Run(line)) break;
            return 0;
        }
    }
}
