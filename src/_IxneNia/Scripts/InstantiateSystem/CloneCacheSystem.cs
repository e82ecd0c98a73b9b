/*
 * Remembers, per name, one clone and the instance ID passed with it, in three separate
 * dictionaries; each Add call overwrites any earlier entry under the same name, and Remove on an
 * absent name does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _IxneNia.Scripts.InstantiateSystem
{
    /// <summary>
    /// The last clone of each Resources name, kept apart for free, event and time-dependent clones.
    /// A name with no entry reads as an empty entry.
    /// </summary>
    public static class CloneCacheSystem
    {
        /// <summary>
        /// The fields are public and mutable, so other code can also read and edit entries
        /// directly.
        /// </summary>
        public static readonly Dictionary<string, (GameObject cachedObject, int instanceID)> CachedObjects = new();
        public static readonly Dictionary<string, (GameObject cachedObject, int instanceID)> CachedEventObjects = new();
        public static readonly Dictionary<string, (GameObject cachedObject, int instanceID)> CachedTemporaryObjects = new();

        /// <summary>
        /// A name with no entry gives the default tuple, a null object and instance ID 0, instead
        /// of throwing.
        /// </summary>
        public static (GameObject cachedObject, int instanceID) GetCachedTemporaryObject(string name) =>
            CachedTemporaryObjects.GetValueOrDefault(name);

        public static void AddCachedObject(string name, GameObject clone, int instanceID) =>
            CachedObjects[name] = (clone, instanceID);

        public static void AddEventCachedObject(string name, GameObject clone, int instanceID) =>
            CachedEventObjects[name] = (clone, instanceID);

        public static void AddTemporaryCachedObject(string name, GameObject clone, int instanceID, Vector3 position) =>
            CachedTemporaryObjects[name] = (clone, instanceID);

        public static void RemoveCachedObject(string name) => CachedObjects.Remove(name);
        public static void RemoveEventCachedObject(string name) => CachedEventObjects.Remove(name);
        public static void RemoveTemporaryCachedObject(string name) => CachedTemporaryObjects.Remove(name);
    }
}
