/*
 * Caches one instance per type in process-wide dictionaries, and each cache has its own lock.
 * MonoBehaviour types are found in the scene with FindObjectOfType the first time they are
 * requested; other types are built once by invoking their public static Create method with no
 * arguments. GetImplementationsOf collects the scene object of each concrete MonoBehaviour type
 * that implements an interface and caches that list. Removing any single type clears all of those
 * lists, and RemoveAll empties every cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _IxneNia.Scripts.Extensions;
using _IxneNia.Scripts.Helpers;
using UnityEngine;

namespace _IxneNia.Scripts.Helpers
{
    public static class Singleton
    {
        private static readonly object SyncLockPureFabric = new object();
        private static readonly object SyncLockUnityObjects = new object();
        private static readonly object SyncLockImplementations = new object();

        private static readonly Dictionary<Type, object> PureFabricInstances = new Dictionary<Type, object>();
        private static readonly Dictionary<Type, UnityEngine.Object> UnityObjectInstances = new Dictionary<Type, UnityEngine.Object>();

        private static readonly Dictionary<Type, ICollection<object>> InterfaceInstances = new Dictionary<Type, ICollection<object>>();

        public static T Get<T>() {
            Type type = typeof(T);
            // This check picks the lookup path and cache: scene search for MonoBehaviours, Create
            // for everything else.
            if (typeof(MonoBehaviour).IsAssignableFrom(type)) {
                return (T) (object) GetUnityObject(type);
            }
            
            return GetDotNetObject<T>();
        }

        private static T GetDotNetObject<T>() {
            Type type = typeof(T);
            lock (SyncLockPureFabric) {
                if (PureFabricInstances.TryGetValue(type, out var res)) {
                    return (T) res;
                }
        
                // The instance comes from the static Create method, not from a constructor; a type
                // without a public static Create is rejected.
                MethodInfo ctor = typeof(T).GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
                if (ctor == null) {
                    throw new ApplicationException($"Not a singleton {typeof(T)}");
                }
        
                res = ctor.Invoke(null, new object[] {});
                PureFabricInstances[type] = res;
                return (T) res;
            }
        }
        
        private static UnityEngine.Object GetUnityObject(Type type) {
            lock (SyncLockUnityObjects) {
                if (UnityObjectInstances.TryGetValue(type, out var res)) return res;
                // A missing object is logged but still cached as null, so later calls return null
                // without searching again until Remove or RemoveAll.
                res = UnityEngine.Object.FindObjectOfType(type);
                if (res is null) {
                    Debug.LogError($"Can't find unity object for {type}");
                }
                UnityObjectInstances[type] = res;
                return res;
            }
        }

        public static void Remove<T>() {
            Type type = typeof(T);
            if (typeof(MonoBehaviour).IsAssignableFrom(type)) {
                lock (SyncLockUnityObjects) UnityObjectInstances.Remove(type);
            }
            else {
                lock (SyncLockPureFabric) PureFabricInstances.Remove(type);
            }

            // Cached implementation lists can hold objects of many types, so all of them are
            // dropped, not just lists that contain T.
            lock (SyncLockImplementations) InterfaceInstances.Clear();
        }

        public static IEnumerable<T> GetImplementationsOf<T>() {
            Type interfaceType = typeof(T);
            lock (SyncLockImplementations) {
                if (!InterfaceInstances.TryGetValue(interfaceType, out var res)) {
                    // GetUnityObject takes the Unity-object lock while this lock is held. Types
                    // with no scene object are dropped, and ToList fills the list before it is
                    // cached.
                    res = ReflectionHelper.GetImplementationTypesOf(interfaceType)
                        .Where(p => p != interfaceType && typeof(MonoBehaviour).IsAssignableFrom(p))
                        .Select(p => (object) GetUnityObject(p))
                        .Where(instance => instance != null)
                        .ToList();
                    InterfaceInstances[interfaceType] = res;
                }

                // Cast is lazy, so each element is cast when the caller enumerates it, after this
                // lock has been released.
                return res.Cast<T>();
            }
        }

        public static void RemoveAll() {
            lock (SyncLockPureFabric) {
                PureFabricInstances.Clear();
            }

            lock (SyncLockUnityObjects) {
                UnityObjectInstances.Clear();
            }

            lock (SyncLockImplementations) {
                InterfaceInstances.Clear();
            }
        }
    }
}
