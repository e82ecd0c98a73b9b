// The engine's scene loader, as the host plays it: sets serialized fields by name and makes objects, prefabs and assets.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Loader
    {
        /// <summary>Sets a serialized field (or an auto-property's backing field) by name, as the scene file would.</summary>
        public static T Set<T>(this T target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        ?? t.GetField($"<{field}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return target; }
                var p = t.GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, value); return target; }
            }
            throw new ArgumentException($"{target.GetType().Name} has no field {field}");
        }

        /// <summary>A scene object with the given components, under the parent when one is given.</summary>
        public static GameObject Make(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        /// <summary>A UI object (RectTransform) with the given components.</summary>
        public static GameObject MakeUI(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }
    }
}
