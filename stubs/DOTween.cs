// Stand-in for the DOTween tween library (DG.Tweening) and its Pro component DOTweenAnimation:
// tweens move their target linearly over frames, driven by a hidden DontDestroyOnLoad object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The namespace holds a type so that other assemblies can import it.
namespace DG.Tweening.Plugins.Options { public struct VectorOptions { } }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutSine, InExpo, InBounce, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool started, killed, inSequence;
        internal virtual void Begin() { }
        internal virtual void Apply(float t) { }
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Advances by dt; true once the tween has ended.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return true;
            if (TargetGone) { killed = true; return true; }
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            while (duration <= 0 || elapsed >= duration)
            {
                Apply(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 0 : 1);
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) { killed = true; onComplete?.Invoke(); return true; }
                if (duration <= 0) return false;
                elapsed -= duration;
                if (loopType == LoopType.Restart) Begin();
            }
            float t = elapsed / duration;
            Apply(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - t : t);
            return false;
        }
        internal float Length => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>
        /// Kill(true) here only invokes onComplete, while DOTween's complete flag first sends the
        /// tween to its end values, which this stub never applies.
        /// </summary>
        public void Kill(bool complete = false) { killed = true; if (complete) onComplete?.Invoke(); }
    }

    public class Tweener : Tween { }

    class ValueTween<T> : Tweener
    {
        internal Func<T> get; internal Action<T> set; internal Func<T, T> end; internal Func<T, T, float, T> lerp;
        T from, to;
        internal override void Begin() { from = get(); to = end(from); }
        internal override void Apply(float t) => set(lerp(from, to, t));
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
        float end;
        readonly Dictionary<Tween, float> consumed = new Dictionary<Tween, float>();
        readonly HashSet<TweenCallback> fired = new HashSet<TweenCallback>();
        internal override void Begin()
        {
            consumed.Clear(); fired.Clear();
            foreach (var i in items) if (i.tween != null) { i.tween.started = i.tween.killed = false; i.tween.elapsed = 0; i.tween.loopsDone = 0; }
        }
        internal override void Apply(float t)
        {
            float now = t * duration;
            foreach (var (at, tween, call) in items)
            {
                if (now + 1e-6f < at) break;
                if (call != null) { if (fired.Add(call)) call(); continue; }
                float local = Math.Min(now - at, tween.Length);
                consumed.TryGetValue(tween, out float before);
                if (!tween.killed) tween.Advance(local - before);
                consumed[tween] = local;
            }
        }
        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t); t.inSequence = true;
            items.Add((end, t, null)); end += t.Length; duration = end; return this;
        }
        public Sequence AppendCallback(TweenCallback c) { items.Add((end, null, c)); return this; }
        public Sequence AppendInterval(float interval) { end += interval; duration = end; return this; }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();
        static Driver driver;
        static DOTween() { Engine.ResetHook += () => { active.Clear(); driver = null; }; }
        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in active.ToArray()) if (t.Advance(Time.deltaTime)) active.Remove(t);
            }
        }
        internal static T Add<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<Driver>();
            }
            active.Add(t);
            if (t.duration <= 0 && t.loops == 1 && !(t is Sequence)) { t.Advance(0); active.Remove(t); }
            return t;
        }
        public static Sequence Sequence() => Add(new Sequence());
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in active.ToArray()) if (Equals(t.target, target)) { t.Kill(complete); active.Remove(t); n++; }
            return n;
        }
        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, Func<T, T> end, Func<T, T, float, T> lerp, float duration) =>
            Add(new ValueTween<T> { target = target, get = get, set = set, end = end, lerp = lerp, duration = duration });
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// The ease is ignored, so every tween here moves linearly, while DOTween applies the
        /// chosen ease and uses OutQuad when none is set.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 L(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        static float F(float a, float b, float t) => a + (b - a) * t;
        static Vector3 Angles(Vector3 a, Vector3 b, float t, bool shortest)
        {
            float A(float x, float y) { float d = y - x; if (shortest) { d %= 360; if (d > 180) d -= 360; if (d < -180) d += 360; } return x + d * t; }
            return new Vector3(A(a.x, b.x), A(a.y, b.y), A(a.z, b.z));
        }
        static Tweener V(Transform t, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float d) => DOTween.To(t, get, set, end, L, d);

        /// <summary>
        /// The snapping argument is ignored here and in the other shortcuts; in DOTween it rounds
        /// the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 to, float d, bool snapping = false) => V(t, () => t.position, v => t.position = v, _ => to, d);
        public static Tweener DOMoveX(this Transform t, float to, float d, bool snapping = false) => V(t, () => t.position, v => t.position = v, v => new Vector3(to, v.y, v.z), d);
        public static Tweener DOMoveY(this Transform t, float to, float d, bool snapping = false) => V(t, () => t.position, v => t.position = v, v => new Vector3(v.x, to, v.z), d);
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float d, bool snapping = false) => V(t, () => t.localPosition, v => t.localPosition = v, _ => to, d);
        public static Tweener DOLocalMoveY(this Transform t, float to, float d, bool snapping = false) => V(t, () => t.localPosition, v => t.localPosition = v, v => new Vector3(v.x, to, v.z), d);
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 by, float d, bool snapping = false)
        {
            Vector3 done = Vector3.zero;
            return DOTween.To(t, () => Vector3.zero, v => { t.localPosition += v - done; done = v; }, _ => by, L, d);
        }
        public static Tweener DOScale(this Transform t, Vector3 to, float d) => V(t, () => t.localScale, v => t.localScale = v, _ => to, d);
        public static Tweener DOScale(this Transform t, float to, float d) => t.DOScale(new Vector3(to, to, to), d);
        public static Tweener DORotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, () => t.eulerAngles, v => t.eulerAngles = v, _ => to, (a, b, k) => Angles(a, b, k, mode == RotateMode.Fast), d);
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, () => t.localEulerAngles, v => t.localEulerAngles = v, _ => to, (a, b, k) => Angles(a, b, k, mode == RotateMode.Fast), d);
        /// <summary>
        /// DOTween interpolates this rotation as a quaternion; here it goes through Euler angles,
        /// with each axis taking the shorter way round.
        /// </summary>
        public static Tweener DORotateQuaternion(this Transform t, Quaternion to, float d) =>
            DOTween.To(t, () => t.eulerAngles, v => t.eulerAngles = v, _ => to.eulerAngles, (a, b, k) => Angles(a, b, k, true), d);
        /// <summary>
        /// DOTween's DOJump returns a Sequence; this stub returns a single Tweener whose lerp adds
        /// |sin| arcs of height power on top of a straight move, giving jumps arcs over the
        /// duration.
        /// </summary>
        public static Tweener DOJump(this Transform t, Vector3 to, float power, int jumps, float d, bool snapping = false) =>
            V(t, () => t.position, v => t.position = v, _ => to, d).SetLerp((a, b, k) => L(a, b, k) + Vector3.up * (power * MathF.Abs(MathF.Sin(k * jumps * MathF.PI))));
        static Tweener SetLerp(this Tweener tw, Func<Vector3, Vector3, float, Vector3> lerp) { ((ValueTween<Vector3>)tw).lerp = lerp; return tw; }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float d, bool snapping = false) =>
            V(t, () => t.anchoredPosition, v => t.anchoredPosition = v, _ => to, d);
        public static Tweener DOAnchorPosX(this RectTransform t, float to, float d, bool snapping = false) =>
            V(t, () => t.anchoredPosition, v => t.anchoredPosition = v, v => new Vector3(to, v.y), d);
        public static Tweener DOAnchorPosY(this RectTransform t, float to, float d, bool snapping = false) =>
            V(t, () => t.anchoredPosition, v => t.anchoredPosition = v, v => new Vector3(v.x, to), d);

        public static Tweener DOFade(this SpriteRenderer r, float to, float d) =>
            DOTween.To(r, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), _ => to, F, d);
        public static Tweener DOFade(this Graphic g, float to, float d) =>
            DOTween.To(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), _ => to, F, d);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
    }

    /// <summary>The DOTween Pro component: a tween set up in the editor; here only its timing and onComplete.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1;
        public int loops = 1;
        public bool autoPlay = true;
        public UnityEvent onComplete = new UnityEvent();
        [NonSerialized] bool playing;
        [NonSerialized] float elapsed;
        public bool IsPlaying => playing;
        void Start() { if (autoPlay && elapsed == 0) playing = true; }
        public void DOPlay() => playing = true;
        public void DOPause() => playing = false;
        /// <summary>
        /// fromHere is ignored, and the restart only resets the timer; since the component animates
        /// nothing, no target values are restored.
        /// </summary>
        public void DORestart(bool fromHere = false) { elapsed = 0; playing = true; }
        void Update()
        {
            if (!playing) return;
            elapsed += Time.deltaTime;
            if (loops >= 0 && elapsed >= duration * loops) { playing = false; onComplete.Invoke(); }
        }
    }
}
