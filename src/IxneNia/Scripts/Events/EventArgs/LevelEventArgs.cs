/*
 * Event-argument payloads for level events. One carries the loaded level, and one carries the old,
 * new and last level indices with a next-level flag. The start, fail and success types each carry
 * the player object and a string-keyed data dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneNia.Scripts.Events.EventArgs
{
    public class AfterLevelLoadEventArgs : System.EventArgs
    {
        public LevelMono CurrentLevelMono { get; }
    }

    public class LevelEventArgs : System.EventArgs
    {
        public int OldLevelIndex { get; }
        public int NewLevelIndex { get; }
        public int LastLevelIndex { get; }
        public bool HasNextLevel { get; }
    }

    public class LevelFailEventArgs : System.EventArgs
    {
        public GameObject Player { get; }
        /// <summary>
        /// Values are typed as object, so readers cast each entry by its key.
        /// </summary>
        public Dictionary<string, object> Data { get; }
    }

    public class LevelStartedEventArgs : System.EventArgs
    {
        public GameObject Player { get; }
        public Dictionary<string, object> Data { get; }
    }

    public class LevelSuccessEventArgs : System.EventArgs
    {
        public GameObject Player { get; }
        public Dictionary<string, object> Data { get; }
    }
}
