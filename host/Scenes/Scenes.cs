// The scenes the host can build: each is code that creates what the Unity scene and its prefabs would hold.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.Scenes["Game"] = BuildGame;
            RegisterAi();
            RegisterLibraries();
            RegisterTournament();
        }

        // Each part adds its own scenes in its own file.
        static partial void RegisterAi();
        static partial void RegisterLibraries();
        static partial void RegisterTournament();
    }
}
