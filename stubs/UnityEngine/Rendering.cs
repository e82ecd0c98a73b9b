// Stand-in for Unity's rendering, animation, audio and particle types: they keep state only and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) { if (!Ids.TryGetValue(name, out var id)) Ids[name] = id = Ids.Count + 1; return id; }
        internal static string NameOf(int id) => Ids.FirstOrDefault(p => p.Value == id).Key ?? id.ToString();
    }

    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }
    public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) { width = w; height = h; } }
    public class Mesh : Object { public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one); }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; shader = source.shader; foreach (var p in source._props) _props[p.Key] = p.Value; }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => (Vector2)(Get("_MainTexOffset") ?? Vector2.zero); set => _props["_MainTexOffset"] = value; }
        private object Get(string n) => _props.TryGetValue(n, out var v) ? v : null;
        public bool HasProperty(string n) => _props.ContainsKey(n);
        public bool HasProperty(int id) => HasProperty(Shader.NameOf(id));
        public void SetColor(string n, Color c) => _props[n] = c;
        public void SetColor(int id, Color c) => SetColor(Shader.NameOf(id), c);
        public Color GetColor(string n) => Get(n) is Color c ? c : Color.white;
        public Color GetColor(int id) => GetColor(Shader.NameOf(id));
        public void SetFloat(string n, float f) => _props[n] = f;
        public void SetFloat(int id, float f) => SetFloat(Shader.NameOf(id), f);
        public float GetFloat(string n) => Get(n) is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(Shader.NameOf(id));
        public void SetInt(string n, int i) => _props[n] = (float)i;
        public void SetVector(string n, Vector4 v) => _props[n] = v;
        public void SetTexture(string n, Texture t) => _props[n] = t;
        public void SetTexture(int id, Texture t) => SetTexture(Shader.NameOf(id), t);
        public Texture GetTexture(string n) => Get(n) as Texture;
        public void EnableKeyword(string k) => _props["kw:" + k] = true;
        public void DisableKeyword(string k) => _props.Remove("kw:" + k);
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public void SetColor(string n, Color c) => _props[n] = c;
        public void SetColor(int id, Color c) => _props[Shader.NameOf(id)] = c;
        public void SetFloat(string n, float f) => _props[n] = f;
        public void SetFloat(int id, float f) => _props[Shader.NameOf(id)] = f;
        public Color GetColor(string n) => _props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void Clear() => _props.Clear();
    }

    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

    public class Renderer : Component
    {
        private Material[] _shared = new Material[0];
        private bool _instanced;
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; } = true;
        public Material sharedMaterial { get => _shared.FirstOrDefault(); set => _shared = value == null ? new Material[0] : new[] { value }; }
        public Material[] sharedMaterials { get => _shared.ToArray(); set => _shared = value ?? new Material[0]; }
        /// <summary>As in Unity, reading material makes this renderer's own copy.</summary>
        public Material material
        {
            get { Instance(); return _shared.FirstOrDefault(); }
            set { _shared = value == null ? new Material[0] : new[] { value }; _instanced = true; }
        }
        public Material[] materials { get { Instance(); return _shared.ToArray(); } set { _shared = value ?? new Material[0]; _instanced = true; } }
        private void Instance()
        {
            if (_instanced) return;
            if (_shared.Length == 0) _shared = new[] { new Material() };
            _shared = _shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
            _instanced = true;
        }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public void SetPropertyBlock(MaterialPropertyBlock block) { }
        public void GetPropertyBlock(MaterialPropertyBlock block) { }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get => mesh; set => mesh = value; } }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        private readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int i, float w) => _weights[i] = w;
        public float GetBlendShapeWeight(int i) => _weights.TryGetValue(i, out var w) ? w : 0;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; public bool flipX { get; set; } }
    public class TrailRenderer : Renderer
    {
        public bool emitting { get; set; } = true;
        public float time { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float widthMultiplier { get; set; } = 1f;
        public void Clear() { }
    }
    public class LineRenderer : Renderer
    {
        private Vector3[] _points = new Vector3[0];
        public int positionCount { get => _points.Length; set => Array.Resize(ref _points, value); }
        public void SetPosition(int i, Vector3 p) => _points[i] = p;
        public Vector3 GetPosition(int i) => _points[i];
        public void SetPositions(Vector3[] p) => _points = p.ToArray();
        public Color startColor { get; set; }
        public Color endColor { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float aspect => (float)Screen.width / Screen.height;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>A perspective (or orthographic) pinhole at the transform, looking along its forward.</summary>
        public Ray ScreenPointToRay(Vector3 screen)
        {
            var t = transform;
            var nx = screen.x / Screen.width * 2 - 1;
            var ny = screen.y / Screen.height * 2 - 1;
            if (orthographic)
                return new Ray(t.position + t.right * nx * orthographicSize * aspect + t.up * ny * orthographicSize, t.forward);
            var h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = t.forward + t.right * nx * h * aspect + t.up * ny * h;
            return new Ray(t.position, dir);
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            var t = transform;
            var local = t.InverseTransformDirection(world - t.position);
            if (orthographic)
                return new Vector3(local.x / (orthographicSize * aspect) * 0.5f + 0.5f, local.y / orthographicSize * 0.5f + 0.5f, local.z);
            var h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(local.x / (z * h * aspect) * 0.5f + 0.5f, local.y / (z * h) * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen) => ScreenPointToRay(screen).GetPoint(screen.z);
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public Color color { get; set; } = Color.white;
        public LightType type { get; set; } = LightType.Point;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static Color ambientLight { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawCube(Vector3 c, Vector3 s) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
    }

    public static class Handheld { public static void Vibrate() => Engine.Write("[haptic] vibrate"); }
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceModel => "stand-in";
        public static string operatingSystem => "Android stand-in";
        public static int systemMemorySize => 4096;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    /// <summary>Evaluates by straight lines between keys, clamped at both ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] m_Keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys.OrderBy(k => k.time).ToArray(); }
        public Keyframe[] keys { get => m_Keys.ToArray(); set => m_Keys = value.OrderBy(k => k.time).ToArray(); }
        public int length => m_Keys.Length;
        public Keyframe this[int i] => m_Keys[i];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public int AddKey(float time, float value) { keys = m_Keys.Append(new Keyframe(time, value)).ToArray(); return Array.FindIndex(m_Keys, k => k.time == time); }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
        public static AnimationCurve Constant(float t0, float t1, float v) => Linear(t0, v, t1, v);
        public float Evaluate(float t)
        {
            if (m_Keys.Length == 0) return 0;
            if (t <= m_Keys[0].time) return m_Keys[0].value;
            for (var i = 1; i < m_Keys.Length; i++)
                if (t <= m_Keys[i].time)
                {
                    var a = m_Keys[i - 1]; var b = m_Keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }

    [Serializable] public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color c, float t) { color = c; time = t; } }
    [Serializable] public struct GradientAlphaKey { public float alpha, time; public GradientAlphaKey(float a, float t) { alpha = a; time = t; } }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public void SetKeys(GradientColorKey[] c, GradientAlphaKey[] a) { colorKeys = c; alphaKeys = a; }
        public Color Evaluate(float t)
        {
            var keys = colorKeys.OrderBy(k => k.time).ToArray();
            var c = keys.Length == 0 ? Color.white : keys[0].color;
            for (var i = 1; i < keys.Length; i++)
                if (t >= keys[i - 1].time) c = Color.Lerp(keys[i - 1].color, keys[i].color, keys[i].time == keys[i - 1].time ? 1 : (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return c;
        }
    }

    // ---------- animation ----------
    public class AnimationClip : Object { public float length { get; set; } = 1f; public bool isLooping { get; set; } }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    public class Avatar : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; animationClips = controller?.animationClips ?? new AnimationClip[0]; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public int overridesCount => animationClips.Length;
        public AnimationClip this[string name]
        {
            get => _overrides.TryGetValue(name, out var c) ? c : animationClips.FirstOrDefault(a => a.name == name);
            set => _overrides[name] = value;
        }
        public AnimationClip this[AnimationClip clip] { get => this[clip.name]; set => this[clip.name] = value; }
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> list)
        {
            list.Clear();
            foreach (var c in animationClips) list.Add(new KeyValuePair<AnimationClip, AnimationClip>(c, _overrides.TryGetValue(c.name, out var o) ? o : null));
        }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> list) { foreach (var p in list) if (p.Key != null) _overrides[p.Key.name] = p.Value; }
    }

    public struct AnimatorStateInfo
    {
        internal string Name;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public float speed => 1f;
        public int shortNameHash => Animator.StringToHash(Name ?? "");
        public int fullPathHash => shortNameHash;
        public bool IsName(string n) => Name == n;
        public bool IsTag(string t) => false;
    }

    public struct AnimatorClipInfo { }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public class AnimatorControllerParameter { public string name { get; set; } public AnimatorControllerParameterType type { get; set; } public int nameHash => Animator.StringToHash(name); }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    /// <summary>Keeps parameters, layer weights and the last state played; plays nothing.</summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Hashes = new Dictionary<int, string>();
        private readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, string> _state = new Dictionary<int, string>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public bool keepAnimatorStateOnDisable { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public int layerCount { get; set; } = 8;
        public AnimatorControllerParameter[] parameters => _params.Select(p => new AnimatorControllerParameter { name = p.Key, type = p.Value is bool ? AnimatorControllerParameterType.Bool : p.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float }).ToArray();
        public bool isInitialized => true;

        public static int StringToHash(string name)
        {
            unchecked
            {
                var h = 23;
                foreach (var ch in name) h = h * 31 + ch;
                Hashes[h] = name;
                return h;
            }
        }
        private static string N(int hash) => Hashes.TryGetValue(hash, out var n) ? n : hash.ToString();

        public void SetBool(string n, bool v) => _params[n] = v;
        public void SetBool(int id, bool v) => SetBool(N(id), v);
        public bool GetBool(string n) => _params.TryGetValue(n, out var v) && v is bool b && b;
        public bool GetBool(int id) => GetBool(N(id));
        public void SetFloat(string n, float v) => _params[n] = v;
        public void SetFloat(int id, float v) => SetFloat(N(id), v);
        public void SetFloat(string n, float v, float damp, float dt) => SetFloat(n, v);
        public float GetFloat(string n) => _params.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(N(id));
        public void SetInteger(string n, int v) => _params[n] = v;
        public void SetInteger(int id, int v) => SetInteger(N(id), v);
        public int GetInteger(string n) => _params.TryGetValue(n, out var v) && v is int i ? i : 0;
        public int GetInteger(int id) => GetInteger(N(id));
        public void SetTrigger(string n) => _params[n] = true;
        public void SetTrigger(int id) => SetTrigger(N(id));
        public void ResetTrigger(string n) => _params.Remove(n);
        public void ResetTrigger(int id) => ResetTrigger(N(id));
        public bool IsTriggerSet(string n) => GetBool(n);
        public void SetLayerWeight(int layer, float w) => _layerWeights[layer] = w;
        public float GetLayerWeight(int layer) => _layerWeights.TryGetValue(layer, out var w) ? w : layer == 0 ? 1 : 0;
        public int GetLayerIndex(string name) => -1;
        public string GetLayerName(int i) => "Layer " + i;
        public void Play(string state, int layer = -1, float normalizedTime = 0) => _state[Math.Max(layer, 0)] = state;
        public void Play(int hash, int layer = -1, float normalizedTime = 0) => Play(N(hash), layer, normalizedTime);
        public void CrossFade(string state, float t, int layer = -1, float normalizedTime = 0) => Play(state, layer);
        public void CrossFade(int hash, float t, int layer = -1, float normalizedTime = 0) => Play(hash, layer);
        public void CrossFadeInFixedTime(string state, float t, int layer = -1) => Play(state, layer);
        public void Rebind() => _params.Clear();
        public void Update(float dt) { }
        public string CurrentState(int layer = 0) => _state.TryGetValue(layer, out var s) ? s : null;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { Name = CurrentState(layer), normalizedTime = 1f };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => GetCurrentAnimatorStateInfo(layer);
        public bool IsInTransition(int layer) => false;
    }

    public class Animation : Behaviour { public bool isPlaying { get; private set; } public bool Play() => isPlaying = true; public bool Play(string n) => isPlaying = true; public void Stop() => isPlaying = false; }

    // ---------- audio ----------
    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public float spatialBlend { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip LastPlayed { get; private set; }
        public void Play() { isPlaying = true; LastPlayed = clip; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) => LastPlayed = c;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }

    // ---------- particles ----------
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public bool isEmitting => isPlaying;
        public int particleCount { get; private set; }
        public float time { get; set; }
        public Color startColor { get => _main.startColor.color; set => _main.startColor = value; }
        public float startSize { get => _main.startSize.constant; set => _main.startSize = value; }
        private readonly MainModule _main = new MainModule();
        private readonly SizeOverLifetimeModule _size = new SizeOverLifetimeModule();
        private readonly EmissionModule _emission = new EmissionModule();
        private readonly ColorOverLifetimeModule _colorOverLifetime = new ColorOverLifetimeModule();
        public MainModule main => _main;
        public SizeOverLifetimeModule sizeOverLifetime => _size;
        public EmissionModule emission => _emission;
        public ColorOverLifetimeModule colorOverLifetime => _colorOverLifetime;
        private IEnumerable<ParticleSystem> Family(bool children) => children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true) { foreach (var p in Family(withChildren)) p.isPlaying = true; }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior b = ParticleSystemStopBehavior.StopEmitting) { foreach (var p in Family(withChildren)) p.isPlaying = false; }
        public void Pause(bool withChildren = true) => Stop(withChildren);
        public void Clear(bool withChildren = true) { foreach (var p in Family(withChildren)) p.particleCount = 0; }
        public void Emit(int count) => particleCount += count;
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
        public bool IsAlive(bool withChildren = true) => isPlaying;

        public class MainModule
        {
            public MinMaxGradient startColor { get; set; } = Color.white;
            public MinMaxCurve startSize { get; set; } = 1f;
            public MinMaxCurve startLifetime { get; set; } = 5f;
            public MinMaxCurve startSpeed { get; set; } = 5f;
            public MinMaxCurve startRotation { get; set; } = 0f;
            public float duration { get; set; } = 5f;
            public float simulationSpeed { get; set; } = 1f;
            public bool loop { get; set; } = true;
            public bool playOnAwake { get; set; } = true;
        }
        public class SizeOverLifetimeModule { public bool enabled { get; set; } public MinMaxCurve size { get; set; } = 1f; public float sizeMultiplier { get; set; } = 1f; }
        public class EmissionModule { public bool enabled { get; set; } = true; public MinMaxCurve rateOverTime { get; set; } = 10f; }
        public class ColorOverLifetimeModule { public bool enabled { get; set; } public MinMaxGradient color { get; set; } = Color.white; }

        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public AnimationCurve curve { get; set; }
            public float curveMultiplier { get; set; }
            public MinMaxCurve(float c) : this() { constant = c; constantMax = c; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; constant = max; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; }
            public float Evaluate(float t) => mode == ParticleSystemCurveMode.Curve && curve != null ? curve.Evaluate(t) * curveMultiplier : constant;
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public Gradient gradient { get; set; }
            public MinMaxGradient(Color c) : this() { color = c; }
            public MinMaxGradient(Gradient g) : this() { gradient = g; color = g.Evaluate(0); }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
            public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient(g);
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight toward its destination at its speed each frame (no navigation mesh).</summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 _destination;
        private bool _hasPath;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isOnNavMesh => true;
        public bool hasPath => _hasPath;
        public bool pathPending => false;
        public Vector3 velocity { get; set; }
        public Vector3 destination { get => _destination; set => SetDestination(value); }
        public float remainingDistance => _hasPath ? Vector3.Distance(transform.position, _destination) : 0f;
        public bool SetDestination(Vector3 target) { _destination = target; _hasPath = true; return true; }
        public void ResetPath() => _hasPath = false;
        public bool Warp(Vector3 p) { transform.position = p; _hasPath = false; return true; }

        static NavMeshAgent() { Engine.AfterUpdate += MoveAll; }

        private static void MoveAll()
        {
            foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (!agent._hasPath || agent.isStopped || !agent.enabled) { agent.velocity = Vector3.zero; continue; }
                var pos = agent.transform.position;
                var to = agent._destination - pos;
                if (to.magnitude <= Mathf.Max(agent.stoppingDistance, 0.01f)) { agent.velocity = Vector3.zero; continue; }
                var next = Vector3.MoveTowards(pos, agent._destination, agent.speed * Time.deltaTime);
                agent.velocity = (next - pos) / Time.deltaTime;
                agent.transform.position = next;
                if (agent.updateRotation) agent.transform.LookAt(new Vector3(agent._destination.x, pos.y, agent._destination.z));
            }
        }
    }
}
