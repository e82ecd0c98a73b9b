// Stand-in for the Unity engine's player loop: object registry, messages, frames, coroutines, Invoke, Instantiate, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part: the host and the tests drive it (RunFrames, scenes, Reset); game code reaches it through
    /// the usual Unity calls.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly HashSet<Component> Awoken = new HashSet<Component>();
        private static readonly HashSet<Component> Started = new HashSet<Component>();
        private static readonly HashSet<Component> EnableSent = new HashSet<Component>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, float at)> PendingDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> MethodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Scene builders by name; SceneManager.LoadScene runs the named one.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Called once a frame after Update (DOTween and other stand-ins hook here).</summary>
        public static event Action AfterUpdate;
        /// <summary>Called once a frame at its start, before any message (the input stand-in).</summary>
        public static event Action BeforeFrame;
        /// <summary>Called when Reset clears the engine (stand-ins drop their state).</summary>
        public static event Action OnReset;

        public static bool Loading { get; private set; }
        public static int ErrorCount { get; private set; }
        public static readonly List<string> Log = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        internal static string PendingScene;
        internal static AsyncOperation PendingSceneOperation;

        private class InvokeEntry { public MonoBehaviour Target; public string Method; public float At; public float Repeat; }

        public static void Reset()
        {
            // As at quit, the scene's objects get OnDisable and OnDestroy first.
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            foreach (var go in Objects.ToArray()) MarkDestroyed(go);
            Objects.Clear(); Awoken.Clear(); Started.Clear(); EnableSent.Clear();
            Coroutines.Clear(); Invokes.Clear(); PendingDestroy.Clear(); Log.Clear();
            PendingScene = null; PendingSceneOperation = null; ErrorCount = 0; Loading = false;
            Physics.Clear();
            Time.Reset();
            OnReset?.Invoke();
        }

        // ---------- logging ----------
        public static void Write(string line)
        {
            var text = $"[{Time.frameCount}] {line}";
            Log.Add(text);
            Output?.Invoke(text);
        }

        internal static void WriteError(string line) { ErrorCount++; Write(line); }

        // ---------- registry ----------
        internal static void Register(GameObject go) => Objects.Add(go);

        public static IEnumerable<GameObject> SceneObjects() => Objects.Where(g => !g.Destroyed && !g.transform.root.gameObject.IsAsset).ToList();

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.Components.ToArray())
                    if (!c.Destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        internal static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (var c in go.Components.ToArray()) if (!c.Destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in go.transform.Children.ToArray())
                foreach (var c in InChildren(child.gameObject, type, includeInactive)) yield return c;
        }

        /// <summary>Makes a GameObject that lives outside the scene (a prefab or asset): it gets no messages until it is instantiated.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name) { IsAsset = true };
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        /// <summary>Builds a scene: messages wait until the whole scene exists, then Awake/OnEnable run in creation order.</summary>
        public static void BuildScene(Action build)
        {
            Loading = true;
            try { build(); }
            finally { Loading = false; }
            foreach (var go in Objects.ToArray())
                if (!go.Destroyed && go.transform.parent == null && !go.IsAsset) ActivationChanged(go, new HashSet<MonoBehaviour>());
        }

        // ---------- components and messages ----------
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.transform)) return go.transform;
                var old = go.transform;
                var rect = (Transform)Activator.CreateInstance(type, true);
                rect.Attach(go);
                rect.localPosition = old.localPosition; rect.localRotation = old.localRotation; rect.localScale = old.localScale;
                var parent = old.parent;
                foreach (var child in old.Children.ToArray()) child.SetParent(rect, false);
                old.SetParent(null, false);
                go.Components[0] = rect;
                if (parent != null) rect.SetParent(parent, false);
                return rect;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.Components.Add(c);
            FillSerializedDefaults(c);
            if (c is MonoBehaviour mb && IsLive(go) && !Loading)
            {
                Awake(mb);
                if (mb.EnabledSelf && !mb.Destroyed) SendEnable(mb);
            }
            return c;
        }

        private static bool IsLive(GameObject go) => !go.Destroyed && go.activeInHierarchy;

        private static void Awake(MonoBehaviour mb)
        {
            if (!Awoken.Add(mb)) return;
            Call(mb, "Awake");
        }

        private static void SendEnable(MonoBehaviour mb)
        {
            if (!EnableSent.Add(mb)) return;
            Call(mb, "OnEnable");
        }

        private static void SendDisable(MonoBehaviour mb)
        {
            if (!EnableSent.Remove(mb)) return;
            Call(mb, "OnDisable");
        }

        private static IEnumerable<MonoBehaviour> Hierarchy(GameObject go)
        {
            foreach (var c in go.Components.ToArray()) if (c is MonoBehaviour mb && !mb.Destroyed) yield return mb;
            foreach (var child in go.transform.Children.ToArray())
                foreach (var mb in Hierarchy(child.gameObject)) yield return mb;
        }

        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go) =>
            new HashSet<MonoBehaviour>(Hierarchy(go).Where(mb => mb.isActiveAndEnabled));

        internal static void ActivationChanged(GameObject go, HashSet<MonoBehaviour> before)
        {
            if (Loading || before == null) return;
            foreach (var mb in Hierarchy(go).ToList())
            {
                var live = mb.Owner.activeInHierarchy && !mb.Destroyed;
                if (!live)
                {
                    if (before.Contains(mb)) { SendDisable(mb); StopCoroutinesOf(mb); }
                    continue;
                }
                if (!Awoken.Contains(mb)) Awake(mb);
                if (mb.EnabledSelf && !before.Contains(mb) && !mb.Destroyed) SendEnable(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool wasLive)
        {
            if (!(b is MonoBehaviour mb) || Loading) return;
            if (b.isActiveAndEnabled && !wasLive) { if (!Awoken.Contains(mb)) Awake(mb); SendEnable(mb); }
            else if (!b.isActiveAndEnabled && wasLive) SendDisable(mb);
        }

        public static object Call(object target, string method, params object[] args)
        {
            var m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return null; }
        }

        internal static void LogException(Exception e)
        {
            var trace = string.Join(" | ", (e.StackTrace ?? "").Split('\n').Take(4).Select(s => s.Trim()));
            WriteError($"error: {e.GetType().Name}: {e.Message} {trace}");
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (MethodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
            return MethodCache[key] = m;
        }

        internal static void Send(GameObject go, string method, object[] args)
        {
            foreach (var c in go.Components.ToArray())
                if (c is MonoBehaviour mb && !mb.Destroyed && (go.activeInHierarchy)) Call(mb, method, args);
        }

        // ---------- frames ----------
        private static List<MonoBehaviour> LiveBehaviours() =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<MonoBehaviour>())
                .Where(mb => mb.EnabledSelf && !mb.Destroyed)
                .OrderBy(mb => mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0).ToList();

        private static void Broadcast(string message)
        {
            foreach (var mb in LiveBehaviours())
                if (Started.Contains(mb) && mb.isActiveAndEnabled && FindMethod(mb.GetType(), message, 0) != null) Call(mb, message);
        }

        private static void RunStarts()
        {
            for (var pass = 0; pass < 10; pass++)
            {
                var todo = LiveBehaviours().Where(mb => !Started.Contains(mb)).ToList();
                if (todo.Count == 0) return;
                foreach (var mb in todo)
                {
                    if (!mb.isActiveAndEnabled || !Started.Add(mb)) continue;
                    var r = Call(mb, "Start");
                    if (r is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
        }

        /// <summary>Runs n frames of 1/60 s each.</summary>
        public static void RunFrames(int n)
        {
            for (var i = 0; i < n; i++) RunFrame();
        }

        private static void RunFrame()
        {
            Time.BeginFrame();
            BeforeFrame?.Invoke();
            RunStarts();
            // Exactly one FixedUpdate pass runs each frame in this stub, where Unity runs
            // FixedUpdate zero or more times a frame depending on its fixed timestep.
            Broadcast("FixedUpdate");
            StepCoroutines(Coroutine.Phase.FixedUpdate);
            Physics.Step(Time.fixedDeltaTime);
            Broadcast("Update");
            StepCoroutines(Coroutine.Phase.Update);
            RunInvokes();
            AfterUpdate?.Invoke();
            Broadcast("LateUpdate");
            StepCoroutines(Coroutine.Phase.EndOfFrame);
            RunDestroys();
            if (PendingScene != null) LoadPendingScene();
        }

        // ---------- coroutines ----------
        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                WriteError($"error: Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) co.Done = true; }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) { foreach (var c in Coroutines) if (c.Owner == owner && c.Root == routine) c.Done = true; }
        /// <summary>
        /// Stops every coroutine of the owner whose iterator type name contains the method name,
        /// however it was started, unlike Unity, whose string overload stops only coroutines
        /// started through the string overload of StartCoroutine.
        /// </summary>
        internal static void StopCoroutine(MonoBehaviour owner, string method) { foreach (var c in Coroutines) if (c.Owner == owner && c.Root.GetType().Name.Contains("<" + method + ">")) c.Done = true; }
        internal static void StopAllCoroutines(MonoBehaviour owner) { foreach (var c in Coroutines) if (c.Owner == owner) c.Done = true; }
        private static void StopCoroutinesOf(MonoBehaviour owner) => StopAllCoroutines(owner);

        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.Done = true; return; }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { co.Done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.Stack.Push(nested); continue; }
                co.Wait = y;
                co.WaitStart = Time.time;
                co.WaitFrame = Time.frameCount;
                return;
            }
        }

        private static void StepCoroutines(Coroutine.Phase phase)
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.Done || co.Owner.Destroyed || co.Owner.gameObject == null) { co.Done = true; continue; }
                if (co.Ready(phase)) Advance(co);
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        // ---------- Invoke ----------
        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat) =>
            Invokes.Add(new InvokeEntry { Target = mb, Method = method, At = Time.time + time, Repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string method) => Invokes.RemoveAll(e => e.Target == (object)mb && (method == null || e.Method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => Invokes.Any(e => e.Target == (object)mb && e.Method == method);

        private static void RunInvokes()
        {
            foreach (var e in Invokes.OrderBy(x => x.At).ToList())
            {
                if (e.At > Time.time + 1e-4f || !Invokes.Contains(e)) continue;
                if (e.Target.Destroyed) { Invokes.Remove(e); continue; }
                if (e.Repeat > 0) e.At += e.Repeat; else Invokes.Remove(e);
                Call(e.Target, e.Method);
            }
        }

        // ---------- Destroy ----------
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.Destroyed) return;
            PendingDestroy.Add((obj, Time.time + t));
        }

        private static void RunDestroys()
        {
            foreach (var p in PendingDestroy.ToList())
            {
                if (p.at > Time.time + 1e-4f) continue;
                PendingDestroy.Remove(p);
                DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (var mb in Hierarchy(go).ToList())
                    {
                        if (mb.isActiveAndEnabled) SendDisable(mb);
                        if (Awoken.Contains(mb)) Call(mb, "OnDestroy");
                    }
                    go.transform.SetParent(null, false);
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        if (m.isActiveAndEnabled) SendDisable(m);
                        if (Awoken.Contains(m)) Call(m, "OnDestroy");
                    }
                    c.Owner?.Components.Remove(c);
                    c.Destroyed = true;
                    break;
                default:
                    obj.Destroyed = true;
                    break;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.Children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (var c in go.Components) { c.Destroyed = true; Awoken.Remove(c); Started.Remove(c); EnableSent.Remove(c); }
            go.Destroyed = true;
            Objects.Remove(go);
        }

        internal static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A non-root object here marks its root to survive scene loads, unlike Unity, which
            // keeps only root GameObjects (or components on them) and logs a warning for others.
            if (go != null) go.transform.root.gameObject.KeepOnLoad = true;
        }

        // ---------- scenes ----------
        internal static void LoadPendingScene()
        {
            var name = PendingScene;
            PendingScene = null;
            LoadSceneNow(name);
            PendingSceneOperation?.Finish();
            PendingSceneOperation = null;
        }

        /// <summary>Replaces the scene with the named one at once: every object not kept on load is destroyed, then the builder runs.</summary>
        public static void LoadSceneNow(string name)
        {
            if (!Scenes.TryGetValue(name, out var build)) { WriteError($"error: Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.KeepOnLoad).ToList()) DestroyNow(go);
            Coroutines.RemoveAll(c => c.Owner.Destroyed);
            Physics.Clear();
            SceneManagement.SceneManager.SetActive(name);
            Time.LevelLoaded();
            BuildScene(build);
            SceneManagement.SceneManager.RaiseLoaded();
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays = false)
        {
            if (ReferenceEquals(original, null) || original.Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var map0 = new Dictionary<Object, Object>();
                var copy0 = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                map0[so] = copy0;
                CopyFields(so, copy0, map0);
                copy0.name = so.name + "(Clone)";
                return copy0;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyHierarchy(sourceGo, map);
            copy.name = sourceGo.name + "(Clone)";
            copy.IsAsset = true;
            foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            var t = copy.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (parent != null && worldPositionStays && !position.HasValue) { t.position = sourceGo.transform.position; t.rotation = sourceGo.transform.rotation; }
            copy.IsAsset = false;
            if (!Loading) ActivationChanged(copy, new HashSet<MonoBehaviour>());
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.IsAsset = true;
            go.tag = src.tag; go.layer = src.layer; go.ActiveSelf = src.ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.Components)
            {
                if (c is Transform || c.Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.Components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.Children.ToArray())
            {
                if (child.Destroyed) continue;
                var cc = CopyHierarchy(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
                cc.IsAsset = false;
            }
            return go;
        }

        private static readonly HashSet<string> InternalFields = new HashSet<string> { "_id", "_name", "Destroyed", "Owner", "_parent", "Children" };

        private static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        private static bool IsStubType(Type t) => t.Assembly == typeof(Engine).Assembly;

        /// <summary>Unity's rule: public or [SerializeField], not static/readonly/[NonSerialized], of a type the serializer keeps.</summary>
        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.GetCustomAttribute<SerializeReference>() == null) return false;
            return IsSerializableType(f.FieldType, 0) || f.GetCustomAttribute<SerializeReference>() != null;
        }

        private static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 1) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
            if (IsStubType(t) && (t.IsValueType || t.IsSerializable)) return true;
            return t.IsSerializable && !t.IsGenericTypeDefinition;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in AllFields(src.GetType()))
            {
                if (f.IsStatic) continue;
                var stub = IsStubType(f.DeclaringType);
                if (stub ? InternalFields.Contains(f.Name) || f.IsInitOnly && f.FieldType == typeof(List<Transform>) : !IsSerialized(f)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
            }
        }

        private static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate d: return RemapDelegate(d, map);
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 8) return v;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (var i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (t.IsValueType) return v;
            if (!t.IsSerializable) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v) dict[e.Key] = CloneValue(e.Value, map, depth + 1);
                return dict;
            }
            var obj = RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in AllFields(t))
                if (!f.IsStatic && (IsStubType(f.DeclaringType) || IsSerialized(f) || !f.IsNotSerialized && typeof(Delegate).IsAssignableFrom(f.FieldType) == false))
                    f.SetValue(obj, CloneValue(f.GetValue(v), map, depth + 1));
            return obj;
        }

        private static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                var p = part;
                if (part.Target is Object o && map.TryGetValue(o, out var m) && !part.Method.IsStatic)
                    p = Delegate.CreateDelegate(part.GetType(), m, part.Method);
                result = Delegate.Combine(result, p);
            }
            return result;
        }

        /// <summary>As Unity's serializer does, a new object's serialized lists, arrays, strings and [Serializable] class fields start empty, not null.</summary>
        public static void FillSerializedDefaults(object obj) => FillDefaults(obj, 0, new HashSet<Type>());

        private static void FillDefaults(object obj, int depth, HashSet<Type> path)
        {
            var type = obj.GetType();
            if (depth > 6 || !path.Add(type)) return;
            foreach (var f in AllFields(type))
            {
                if (IsStubType(f.DeclaringType) || !IsSerialized(f) || f.GetValue(obj) != null) continue;
                var ft = f.FieldType;
                object value = null;
                if (ft == typeof(string)) value = "";
                else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                else if (typeof(Object).IsAssignableFrom(ft) || ft.IsValueType) continue;
                else if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && !path.Contains(ft))
                {
                    value = Activator.CreateInstance(ft, true);
                    if (!IsStubType(ft)) FillDefaults(value, depth + 1, path);
                }
                if (value != null) f.SetValue(obj, value);
            }
            path.Remove(type);
        }
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float Seconds; public WaitForSeconds(float seconds) { Seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float Seconds; public WaitForSecondsRealtime(float seconds) { Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitUntil : CustomYieldInstruction { private readonly Func<bool> _p; public WaitUntil(Func<bool> p) { _p = p; } public override bool keepWaiting => !_p(); }
    public sealed class WaitWhile : CustomYieldInstruction { private readonly Func<bool> _p; public WaitWhile(Func<bool> p) { _p = p; } public override bool keepWaiting => _p(); }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { FixedUpdate, Update, EndOfFrame }
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal float WaitStart;
        internal int WaitFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { Owner = owner; Root = routine; Stack.Push(routine); }

        internal bool Ready(Phase phase)
        {
            switch (Wait)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                // This resumes in the frame's FixedUpdate phase, before Physics.Step runs, whereas
                // Unity resumes a WaitForFixedUpdate after its internal physics step.
                case WaitForFixedUpdate _: return phase == Phase.FixedUpdate && Time.frameCount > WaitFrame;
                case WaitForSeconds w: return phase == Phase.Update && Time.time >= WaitStart + w.Seconds - 1e-4f;
                // Realtime waits are measured on scaled Time.time here, the same as
                // WaitForSeconds, unlike Unity, which measures them in unscaled real time so
                // Time.timeScale has no effect.
                case WaitForSecondsRealtime w: return phase == Phase.Update && Time.time >= WaitStart + w.Seconds - 1e-4f;
                case CustomYieldInstruction c: return phase == Phase.Update && !c.keepWaiting;
                case Coroutine c: return phase == Phase.Update && c.Done;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update && Time.frameCount > WaitFrame;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// Progress reads 0.9 until the operation finishes and then 1 in this stub, whereas Unity's
        /// progress climbs from 0 while loading.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
        /// <summary>
        /// Stored but never read in this stub, so a pending scene loads at frame end either way,
        /// unlike Unity, which holds the load at 0.9 progress while this is false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Stored with no effect on load order in this stub, unlike Unity, which uses it to order
        /// queued async operations.
        /// </summary>
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }
}
