// Stand-in for DOTween (DG.Tweening): tweens advance with the engine's frames and interpolate linearly over their durations.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum PathType { Linear, CatmullRom, CubicBezier }
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal float Duration, Delay, Elapsed, DelayElapsed;
        internal int Loops = 1, CompletedLoops;
        internal LoopType LoopType;
        internal bool Started, Playing = true, Alive = true, Unscaled, InSequence, Relative, IsFrom, SpeedBased;
        internal TweenCallback Complete, Update, Start, Kill, StepComplete;
        public object id { get; set; }
        public object target { get; set; }
        public bool isComplete { get; internal set; }
        public float timeScale { get; set; } = 1f;
        public bool autoKill { get; set; } = true;

        internal abstract void Begin();
        internal abstract void Apply(float t);
        internal virtual void Restart() { }
        internal float FullDuration => Delay + Duration * Math.Max(Loops, 1);

        /// <summary>Moves to local time t (after the delay); used by the tween itself and by a sequence holding it.</summary>
        internal void Goto(float t)
        {
            if (!Started) { Started = true; Begin(); Start?.Invoke(); }
            if (Duration <= 0) { Apply(1); return; }
            var loop = (int)Math.Floor(t / Duration);
            var inLoop = t - loop * Duration;
            if (Loops >= 0 && loop >= Loops) { loop = Loops - 1; inLoop = Duration; }
            while (CompletedLoops < loop) { CompletedLoops++; StepComplete?.Invoke(); if (LoopType == LoopType.Restart) Restart(); else if (LoopType == LoopType.Incremental) Increment(); }
            var f = Mathf.Clamp01(inLoop / Duration);
            if (LoopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            Apply(f);
        }

        internal virtual void Increment() { }

        internal void Tick(float dt)
        {
            if (!Alive || !Playing || InSequence) return;
            if (target is UnityEngine.Object o && o == null) { DOTween.Remove(this); return; }
            dt *= timeScale;
            if (DelayElapsed < Delay) { DelayElapsed += dt; if (DelayElapsed < Delay) return; dt = DelayElapsed - Delay; }
            Elapsed += dt;
            Goto(Elapsed);
            Update?.Invoke();
            if (Loops >= 0 && Elapsed >= Duration * Loops - 1e-5f) Finish();
        }

        internal void Finish()
        {
            if (isComplete) return;
            isComplete = true;
            if (!Started) { Started = true; Begin(); }
            Goto(Duration * Math.Max(Loops, 1));
            Complete?.Invoke();
            if (autoKill) DOTween.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        private readonly Action _capture;
        private readonly Action<float> _apply;
        private readonly Action _restart, _increment, _from;

        internal Tweener(float duration, Action capture, Action<float> apply, Action restart = null, Action increment = null, Action from = null)
        {
            Duration = duration; _capture = capture; _apply = apply; _restart = restart; _increment = increment; _from = from;
        }

        internal override void Begin() => _capture?.Invoke();
        internal override void Apply(float t) => _apply(t);
        internal override void Restart() => _restart?.Invoke();
        internal override void Increment() => _increment?.Invoke();
        internal void MakeFrom() { IsFrom = true; _from?.Invoke(); }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> _items = new List<(float, Tween)>();
        private readonly List<(float at, TweenCallback cb, bool done)> _callbacks = new List<(float, TweenCallback, bool)>();
        private float _lastStart;

        internal override void Begin() { }

        internal override void Apply(float t)
        {
            var time = t * Duration;
            foreach (var (at, tween) in _items)
                if (time >= at && tween.Alive)
                {
                    var local = time - at - tween.Delay;
                    if (local < 0) continue;
                    tween.Goto(Math.Min(local, tween.Duration * Math.Max(tween.Loops, 1)));
                    tween.Update?.Invoke();
                    if (local >= tween.Duration * Math.Max(tween.Loops, 1) && !tween.isComplete) { tween.isComplete = true; tween.Complete?.Invoke(); }
                }
            for (var i = 0; i < _callbacks.Count; i++)
                if (!_callbacks[i].done && time >= _callbacks[i].at) { var c = _callbacks[i]; _callbacks[i] = (c.at, c.cb, true); c.cb?.Invoke(); }
        }

        private Sequence Add(float at, Tween t)
        {
            if (t == null) return this;
            t.InSequence = true;
            DOTween.Active.Remove(t);
            _items.Add((at, t));
            _lastStart = at;
            Duration = Math.Max(Duration, at + t.FullDuration);
            return this;
        }

        public Sequence Append(Tween t) => Add(Duration, t);
        public Sequence Join(Tween t) => Add(_lastStart, t);
        public Sequence Insert(float at, Tween t) => Add(at, t);
        public Sequence Prepend(Tween t)
        {
            var shift = t.FullDuration;
            for (var i = 0; i < _items.Count; i++) _items[i] = (_items[i].at + shift, _items[i].tween);
            for (var i = 0; i < _callbacks.Count; i++) _callbacks[i] = (_callbacks[i].at + shift, _callbacks[i].cb, false);
            Duration += shift;
            t.InSequence = true; DOTween.Active.Remove(t); _items.Insert(0, (0, t));
            return this;
        }
        public Sequence AppendInterval(float d) { Duration += d; return this; }
        public Sequence PrependInterval(float d) { for (var i = 0; i < _items.Count; i++) _items[i] = (_items[i].at + d, _items[i].tween); Duration += d; return this; }
        public Sequence AppendCallback(TweenCallback cb) { _callbacks.Add((Duration, cb, false)); return this; }
        public Sequence InsertCallback(float at, TweenCallback cb) { _callbacks.Add((at, cb, false)); Duration = Math.Max(Duration, at); return this; }
        public Sequence PrependCallback(TweenCallback cb) { _callbacks.Insert(0, (0, cb, false)); return this; }
        internal override void Restart() { for (var i = 0; i < _callbacks.Count; i++) _callbacks[i] = (_callbacks[i].at, _callbacks[i].cb, false); }
        internal IEnumerable<Tween> Children => _items.Select(i => i.tween);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Active = new List<Tween>();
        public static bool useSafeMode { get; set; } = true;
        public static LogBehaviour logBehaviour { get; set; }

        static DOTween()
        {
            Engine.AfterUpdate += () =>
            {
                foreach (var t in Active.ToArray()) t.Tick(t.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            };
            Engine.OnReset += () => Active.Clear();
        }

        /// <summary>
        /// Returns null and changes no settings in this stub, unlike DOTween, which returns an
        /// IDOTweenInit for chaining calls such as SetCapacity.
        /// </summary>
        public static IDOTweenInit Init(bool? recycle = null, bool? safe = null, LogBehaviour? log = null) => null;
        /// <summary>
        /// An empty body: the capacities are ignored, unlike DOTween, which sizes its tween pools
        /// with them.
        /// </summary>
        public static void SetTweensCapacity(int a, int b) { }
        internal static T Add<T>(T t) where T : Tween { Active.Add(t); return t; }
        internal static void Remove(Tween t)
        {
            if (!t.Alive) return;
            t.Alive = false;
            Active.Remove(t);
            t.Kill?.Invoke();
            if (t is Sequence s) foreach (var c in s.Children) c.Alive = false;
        }

        public static Sequence Sequence() => Add(new Sequence());
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
        {
            float start = 0, to = end;
            var tw = new Tweener(duration, () => start = getter(), t => setter(start + (to - start) * t), null, () => { var d = to - start; start = to; to += d; }, () => { var cur = getter(); setter(end); to = cur; });
            return Add(tw);
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int end, float duration)
        {
            float start = 0;
            return Add(new Tweener(duration, () => start = getter(), t => setter(Mathf.RoundToInt(start + (end - start) * t))));
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            Vector3 start = default, to = end;
            return Add(new Tweener(duration, () => start = getter(), t => setter(Vector3.LerpUnclamped(start, to, t)), null, null, () => { var cur = getter(); setter(end); to = cur; }));
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
        {
            Color start = default;
            return Add(new Tweener(duration, () => start = getter(), t => setter(Color.Lerp(start, end, t))));
        }
        public static Tweener To(DOSetter<float> setter, float from, float to, float duration) => Add(new Tweener(duration, null, t => setter(from + (to - from) * t)));

        public static int Kill(object targetOrId, bool complete = false)
        {
            var list = Active.Where(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId)).ToList();
            foreach (var t in list) { if (complete) t.Finish(); Remove(t); }
            return list.Count;
        }
        public static int KillAll(bool complete = false) { var n = Active.Count; foreach (var t in Active.ToList()) { if (complete) t.Finish(); Remove(t); } return n; }
        public static int Complete(object targetOrId) { var list = Active.Where(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId)).ToList(); foreach (var t in list) t.Finish(); return list.Count; }
        public static bool IsTweening(object targetOrId) => Active.Any(t => t.Playing && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)));
        public static int PauseAll() { foreach (var t in Active) t.Playing = false; return Active.Count; }
        public static int PlayAll() { foreach (var t in Active) t.Playing = true; return Active.Count; }
    }

    public interface IDOTweenInit { }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.AppendInterval(delay).AppendCallback(callback);
            s.Unscaled = ignoreTimeScale;
            return s;
        }
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onUpdate) =>
            DOTween.Add(new Tweener(duration, null, t => onUpdate(from + (to - from) * t)));
        public static Tweener Int(int from, int to, float duration, TweenCallback<int> onUpdate) =>
            DOTween.Add(new Tweener(duration, null, t => onUpdate(Mathf.RoundToInt(from + (to - from) * t))));
        /// <summary>
        /// Ignores the ease and returns the linear value, e.g. from 0 to 10 at t 0.3 gives 3 for
        /// any ease, unlike DOTween, which applies the ease curve.
        /// </summary>
        public static float EasedValue(float from, float to, float t, Ease ease) => from + (to - from) * t;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.Delay = delay; return t; }
        /// <summary>
        /// Every SetEase overload returns the tween unchanged, so all tweens in this stub stay
        /// linear, unlike DOTween, which applies the chosen ease and otherwise its default,
        /// OutQuad.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween => t;
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { if (t != null) { t.Loops = loops == 0 ? 1 : loops; t.LoopType = type; } return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { if (t != null) t.autoKill = autoKill; return t; }
        public static T SetRelative<T>(this T t, bool relative = true) where T : Tween { if (t != null) t.Relative = relative; return t; }
        /// <summary>
        /// Only stores the flag; the duration is still read as seconds, whereas DOTween reads it as
        /// units per second.
        /// </summary>
        public static T SetSpeedBased<T>(this T t, bool speedBased = true) where T : Tween { if (t != null) t.SpeedBased = speedBased; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.Unscaled = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored and every tween advances in the engine's after-update hook,
        /// unlike DOTween, which runs Late, Fixed and Manual tweens in their own loops.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType type, bool isIndependentUpdate = false) where T : Tween { if (t != null) t.Unscaled = isIndependentUpdate; return t; }
        /// <summary>
        /// When the tween already has a target the GameObject is not kept, so destroying it does
        /// not kill the tween, unlike DOTween, which kills a linked tween when its GameObject is
        /// destroyed.
        /// </summary>
        public static T SetLink<T>(this T t, GameObject go) where T : Tween { if (t != null && t.target == null) t.target = go; return t; }
        public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { if (t != null) t.Complete = cb; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback cb) where T : Tween { if (t != null) t.Update = cb; return t; }
        public static T OnStart<T>(this T t, TweenCallback cb) where T : Tween { if (t != null) t.Start = cb; return t; }
        /// <summary>
        /// Shares the start callback with OnStart, so each replaces the other, and it runs once on
        /// the first start, unlike DOTween's OnPlay, which also runs each time a paused tween
        /// resumes.
        /// </summary>
        public static T OnPlay<T>(this T t, TweenCallback cb) where T : Tween { if (t != null) t.Start = cb; return t; }
        public static T OnKill<T>(this T t, TweenCallback cb) where T : Tween { if (t != null) t.Kill = cb; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback cb) where T : Tween { if (t != null) t.StepComplete = cb; return t; }
        /// <summary>
        /// Tweens built without a from step here, such as colors, ints, rotations and punches, only
        /// get the flag and still run forward, unlike DOTween, which starts them at the given end
        /// value.
        /// </summary>
        public static Tweener From(this Tweener t) { t?.MakeFrom(); return t; }
        /// <summary>
        /// isRelative is ignored, unlike DOTween, which then treats the from value as an offset
        /// from the current one.
        /// </summary>
        public static Tweener From(this Tweener t, bool isRelative) { t?.MakeFrom(); return t; }
        public static Sequence Append(this Sequence s, Tween t) => s.Append(t);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t == null) return; if (complete) t.Finish(); DOTween.Remove(t); }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.Playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.Playing = false; return t; }
        public static void Complete(this Tween t) => t?.Finish();
        public static void Restart(this Tween t) { if (t == null) return; t.Elapsed = 0; t.DelayElapsed = 0; t.CompletedLoops = 0; t.isComplete = false; t.Playing = true; if (!t.Alive) { t.Alive = true; DOTween.Active.Add(t); } }
        public static void Rewind(this Tween t) { if (t == null) return; t.Elapsed = 0; t.Goto(0); t.Playing = false; }
        public static void PlayForward(this Tween t) => t?.Play();
        /// <summary>
        /// Plays forward like PlayForward, unlike DOTween, which runs the tween back toward its
        /// start.
        /// </summary>
        public static void PlayBackwards(this Tween t) => t?.Play();
        public static bool IsActive(this Tween t) => t != null && t.Alive;
        public static bool IsPlaying(this Tween t) => t != null && t.Alive && t.Playing;
        public static bool IsComplete(this Tween t) => t != null && t.isComplete;
        public static float Duration(this Tween t, bool includeLoops = true) => t.Duration * (includeLoops ? Math.Max(t.Loops, 1) : 1);
        /// <summary>
        /// Always gives the total elapsed time; includeLoops is ignored, unlike DOTween, which with
        /// false gives the time within the current loop.
        /// </summary>
        public static float Elapsed(this Tween t, bool includeLoops = true) => t.Elapsed;
        public static YieldInstruction WaitForCompletion(this Tween t) => new WaitUntilDone(t);
        public static void Goto(this Tween t, float to, bool andPlay = false) { t.Elapsed = to; t.Goto(to); t.Playing = andPlay; }

        private sealed class WaitUntilDone : YieldInstruction, System.Collections.IEnumerator
        {
            private readonly Tween _t;
            public WaitUntilDone(Tween t) { _t = t; }
            public object Current => null;
            public bool MoveNext() => _t.Alive && !_t.isComplete;
            public void Reset() { }
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener V3(object target, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 start = default, to = end;
            Tweener tw = null;
            tw = new Tweener(d, () => { start = get(); if (tw.Relative && !tw.IsFrom) to = start + end; }, t => set(Vector3.LerpUnclamped(start, to, t)),
                () => set(start), () => { var delta = to - start; start = to; to += delta; }, () => { var cur = get(); set(end); to = cur; });
            tw.target = target;
            return DOTween.Add(tw);
        }

        private static Tweener F(object target, float d, Func<float> get, Action<float> set, float end)
        {
            float start = 0, to = end;
            Tweener tw = null;
            tw = new Tweener(d, () => { start = get(); if (tw.Relative && !tw.IsFrom) to = start + end; }, t => set(start + (to - start) * t), () => set(start), null, () => { var cur = get(); set(end); to = cur; });
            tw.target = target;
            return DOTween.Add(tw);
        }

        /// <summary>
        /// Here and in the other shortcuts, snapping is ignored, unlike DOTween, which rounds the
        /// values to whole numbers when it is set.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) => V3(t, d, () => t.position, v => t.position = v, end);
        public static Tweener DOMoveX(this Transform t, float end, float d, bool snapping = false) => F(t, d, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end);
        public static Tweener DOMoveY(this Transform t, float end, float d, bool snapping = false) => F(t, d, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end);
        public static Tweener DOMoveZ(this Transform t, float end, float d, bool snapping = false) => F(t, d, () => t.position.z, v => t.position = new Vector3(t.position.x, t.position.y, v), end);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false) => V3(t, d, () => t.localPosition, v => t.localPosition = v, end);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false) => F(t, d, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false) => F(t, d, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end);
        public static Tweener DOLocalMoveZ(this Transform t, float end, float d, bool snapping = false) => F(t, d, () => t.localPosition.z, v => t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, v), end);
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => V3(t, d, () => t.localScale, v => t.localScale = v, end);
        public static Tweener DOScale(this Transform t, float end, float d) => DOScale(t, Vector3.one * end, d);
        public static Tweener DOScaleX(this Transform t, float end, float d) => F(t, d, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end);
        public static Tweener DOScaleY(this Transform t, float end, float d) => F(t, d, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end);

        /// <summary>Euler angles move straight from start to end; the Add modes turn by the given angles.</summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = default;
            var world = mode != RotateMode.LocalAxisAdd;
            return DOTween.Add(new Tweener(d, () => start = world ? t.rotation : t.localRotation, f =>
            {
                Quaternion q;
                if (mode == RotateMode.WorldAxisAdd) q = Quaternion.Euler(end * f) * start;
                else if (mode == RotateMode.LocalAxisAdd) q = start * Quaternion.Euler(end * f);
                else { var s = start.eulerAngles; q = Quaternion.Euler(mode == RotateMode.Fast ? new Vector3(Mathf.LerpAngle(s.x, end.x, f), Mathf.LerpAngle(s.y, end.y, f), Mathf.LerpAngle(s.z, end.z, f)) : Vector3.LerpUnclamped(s, end, f)); }
                if (world) t.rotation = q; else t.localRotation = q;
            }) { target = t });
        }
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default;
            return DOTween.Add(new Tweener(d, () => start = t.localEulerAngles, f => t.localEulerAngles = mode == RotateMode.Fast ? new Vector3(Mathf.LerpAngle(start.x, end.x, f), Mathf.LerpAngle(start.y, end.y, f), Mathf.LerpAngle(start.z, end.z, f)) : Vector3.LerpUnclamped(start, mode == RotateMode.LocalAxisAdd ? start + end : end, f)) { target = t });
        }
        public static Tweener DORotateQuaternion(this Transform t, Quaternion end, float d)
        {
            Quaternion start = default;
            return DOTween.Add(new Tweener(d, () => start = t.rotation, f => t.rotation = Quaternion.LerpUnclamped(start, end, f)) { target = t });
        }
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float d) => DORotateQuaternion(t, Quaternion.LookRotation(towards - t.position), d);

        public static Sequence DOJump(this Transform t, Vector3 end, float power, int jumps, float d, bool snapping = false) => Jump(t, end, power, jumps, d, false);
        public static Sequence DOLocalJump(this Transform t, Vector3 end, float power, int jumps, float d, bool snapping = false) => Jump(t, end, power, jumps, d, true);
        private static Sequence Jump(Transform t, Vector3 end, float power, int jumps, float d, bool local)
        {
            Vector3 start = default;
            var s = DOTween.Sequence();
            s.target = t;
            s.Append(DOTween.Add(new Tweener(d, () => start = local ? t.localPosition : t.position, f =>
            {
                var p = Vector3.LerpUnclamped(start, end, f);
                var phase = f * Math.Max(jumps, 1) % 1f;
                p.y += power * 4 * phase * (1 - phase);
                if (local) t.localPosition = p; else t.position = p;
            }) { target = t }));
            return s;
        }

        /// <summary>
        /// Vibrato and elasticity are ignored: the value rises and falls once along a sine, scaled
        /// down by 1 - f, e.g. f 0.5 gives start plus half the punch, unlike DOTween, which
        /// oscillates vibrato times.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = default;
            return DOTween.Add(new Tweener(d, () => start = t.localScale, f => t.localScale = start + punch * Mathf.Sin(f * Mathf.PI) * (1 - f), () => t.localScale = start) { target = t });
        }
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            Vector3 start = default;
            return DOTween.Add(new Tweener(d, () => start = t.localPosition, f => t.localPosition = start + punch * Mathf.Sin(f * Mathf.PI) * (1 - f)) { target = t });
        }
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f)
        {
            Quaternion start = default;
            return DOTween.Add(new Tweener(d, () => start = t.localRotation, f => t.localRotation = start * Quaternion.Euler(punch * Mathf.Sin(f * Mathf.PI) * (1 - f))) { target = t });
        }
        /// <summary>
        /// These three shakes reuse the punches with a fixed direction of (1,1,1) times the
        /// strength, scaled by 0.1 for position and rotation, and ignore vibrato, randomness and
        /// fadeOut, unlike DOTween, which shakes in random directions.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float d, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) => DOPunchScale(t, Vector3.one * strength, d);
        public static Tweener DOShakePosition(this Transform t, float d, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) => DOPunchPosition(t, Vector3.one * strength * 0.1f, d);
        public static Tweener DOShakeRotation(this Transform t, float d, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) => DOPunchRotation(t, Vector3.one * strength * 0.1f, d);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d, bool snapping = false) => V3(t, d, () => t.anchoredPosition, v => t.anchoredPosition = v, end);
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float d, bool snapping = false) => F(t, d, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), end);
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d, bool snapping = false) => F(t, d, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float d, bool snapping = false) => V3(t, d, () => t.sizeDelta, v => t.sizeDelta = v, end);

        public static Tweener DOFade(this CanvasGroup g, float end, float d) => F(g, d, () => g.alpha, v => g.alpha = v, end);
        public static Tweener DOFade(this Graphic g, float end, float d) => F(g, d, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), end);
        public static Tweener DOFade(this Material m, float end, float d) => F(m, d, () => m.color.a, v => m.color = new Color(m.color.r, m.color.g, m.color.b, v), end);
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => F(r, d, () => r.color.a, v => r.color = new Color(r.color.r, r.color.g, r.color.b, v), end);
        public static Tweener DOColor(this Graphic g, Color end, float d) { Color s = default; return DOTween.Add(new Tweener(d, () => s = g.color, f => g.color = Color.Lerp(s, end, f)) { target = g }); }
        public static Tweener DOColor(this Material m, Color end, float d) { Color s = default; return DOTween.Add(new Tweener(d, () => s = m.color, f => m.color = Color.Lerp(s, end, f)) { target = m }); }
        public static Tweener DOColor(this Material m, Color end, string property, float d) { Color s = default; return DOTween.Add(new Tweener(d, () => s = m.GetColor(property), f => m.SetColor(property, Color.Lerp(s, end, f))) { target = m }); }
        public static Tweener DOFillAmount(this Image i, float end, float d) => F(i, d, () => i.fillAmount, v => i.fillAmount = v, end);
        public static Tweener DOValue(this Slider s, float end, float d, bool snapping = false) => F(s, d, () => s.value, v => s.value = v, end);
        public static Tweener DOFloat(this Material m, float end, string property, float d) => F(m, d, () => m.GetFloat(property), v => m.SetFloat(property, v), end);
        public static Tweener DOFloat(this Material m, float end, int propertyId, float d) => F(m, d, () => m.GetFloat(propertyId), v => m.SetFloat(propertyId, v), end);
        /// <summary>
        /// Keeps the material's vector until the end and then sets it at once, unlike DOTween,
        /// which interpolates it over the duration.
        /// </summary>
        public static Tweener DOVector(this Material m, Vector4 end, string property, float d) => DOTween.Add(new Tweener(d, null, f => { if (f >= 1) m.SetVector(property, end); }) { target = m });
        public static Tweener DOIntensity(this Light l, float end, float d) => F(l, d, () => l.intensity, v => l.intensity = v, end);
        public static Tweener DOFieldOfView(this Camera c, float end, float d) => F(c, d, () => c.fieldOfView, v => c.fieldOfView = v, end);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOKill(this Material m, bool complete = false) => DOTween.Kill(m, complete);
        public static int DOComplete(this Component c) => DOTween.Complete(c);
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal TweenerCore(float d) : base(d, null, _ => { }) { }
    }
}

namespace TMPro
{
    using DG.Tweening;
    public static class DOTweenTMPExtensions
    {
        public static Tweener DOFade(this TMP_Text t, float end, float d) => ((UnityEngine.UI.Graphic)t).DOFade(end, d);
        public static Tweener DOColor(this TMP_Text t, Color end, float d) => ((UnityEngine.UI.Graphic)t).DOColor(end, d);
    }
}
