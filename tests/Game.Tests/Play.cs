/*
 * Prepares each scene test and plays typed commands. Start points GAME_DATA_DIR at a temporary
 * folder, resets the engine, output and PlayerPrefs, sets the next ad result to Finished,
 * registers scenes and loads one. Type, Logged and Find then drive and inspect it. Parallel runs
 * are disabled because the engine and these settings are shared across the whole process.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts a scene as the host does, with a fresh save folder, and plays typed commands.</summary>
    public static class Play
    {
        public static string DataDir { get; private set; }

        public static void Start(string scene = "Game", bool keepSave = false)
        {
            // keepSave reuses the previous folder so a restart sees the save written before it. If
            // no folder exists yet, a new one is made anyway.
            if (!keepSave || DataDir == null)
            {
                DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(DataDir);
            }
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Engine.Reset();
            Engine.Output = null;
            PlayerPrefs.Reload();
            // Each start resets the ad result, so an "ad fail" typed in one test cannot carry into
            // the next.
            Publisher.AdNetwork.Next = Publisher.AdResult.Finished;
            Scenes.Register();
            Engine.LoadSceneNow(scene);
        }

        /// <summary>Runs typed commands, one a line.</summary>
        public static void Type(params string[] lines)
        {
            foreach (var l in lines) Commands.Run(l);
        }

        public static bool Logged(string text) => Engine.Log.Any(l => l.Contains(text));
        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    }
}
