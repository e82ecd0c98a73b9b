/*
 * Listeners are kept per event name in a dictionary. AddListener creates a name's list on first
 * use, RemoveListener drops one entry, and Emit calls the listeners in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace _Game.Scripts.InGame
{
    public enum InGameEventType
    {
        OnStartLevel,
        OnCostumeChange,
        OnChangeAccessoryCostume,
        OnLevelWillBeStarted,
        OnCollectPick,
        OnLevelFinished,
        OnLevelFailed,
        RewardUnlock,
        RewardSpawn,
    }

    /// <summary>
    /// Named game events: listeners register under a name and get the value emitted with it, or
    /// nothing when they take no argument.
    /// </summary>
    public static class EventManager
    {
        /// <summary>
        /// A delegate added twice is stored twice and called twice. RemoveListener takes out only
        /// the first match.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> Listeners = new Dictionary<string, List<Delegate>>();

        public static void AddListener(string eventName, Delegate listener)
        {
            if (!Listeners.TryGetValue(eventName, out var list)) Listeners[eventName] = list = new List<Delegate>();
            list.Add(listener);
        }

        public static void RemoveListener(string eventName, Delegate listener)
        {
            if (Listeners.TryGetValue(eventName, out var list)) list.Remove(listener);
        }

        public static void Emit(string eventName, object data = null)
        {
            // Emitting a name that has no listeners does nothing.
            if (!Listeners.TryGetValue(eventName, out var list)) return;
            // This loops over a copy, so a listener may add or remove listeners during Emit.
            // Parameterless listeners get no arguments. The others get the data, which is null if
            // none was given. DynamicInvoke wraps a listener's exception, and the listeners after
            // it are not called.
            foreach (var listener in list.ToArray())
                listener.DynamicInvoke(listener.Method.GetParameters().Length == 0 ? null : new[] { data });
        }
    }
}
