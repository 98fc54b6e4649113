// Stand-in for the DOTween tweening library, which no registry serves: a small tweening library
// with the members the project calls. Values move linearly over the engine's frame time; a hidden
// object's Update drives every tween that is not nested in a sequence.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal int m_loops = 1;
        internal LoopType m_loopType;
        internal bool m_relative, m_started;
        float m_elapsed;

        internal abstract float duration { get; }

        /// <summary>Takes the start values; a tween starts when it is first updated.</summary>
        internal abstract void Startup();

        /// <summary>Sets the values at position p (0 to duration) of one loop.</summary>
        internal abstract void Goto(float p);

        public float Duration(bool includeLoops = true)
        {
            return !includeLoops ? duration : m_loops < 0 ? float.PositiveInfinity : duration * m_loops;
        }

        /// <summary>Moves on by dt; returns true once the last loop is complete.</summary>
        internal bool Advance(float dt)
        {
            if (!m_started)
            {
                m_started = true;
                Startup();
            }
            m_elapsed += dt;
            bool done = m_loops >= 0 && m_elapsed >= Duration();
            int loop = done ? m_loops - 1 : duration > 0 ? (int)(m_elapsed / duration) : 0;
            float p = done ? duration : m_elapsed - loop * duration;
            Goto(m_loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - p : p);
            return done;
        }
    }

    public class Tweener : Tween
    {
        readonly float m_duration;
        readonly Func<bool, Action<float>> m_startup;
        Action<float> m_goto;

        internal Tweener(float duration, Func<bool, Action<float>> startup)
        {
            m_duration = duration;
            m_startup = startup;
        }

        internal override float duration { get { return m_duration; } }
        internal override void Startup() { m_goto = m_startup(m_relative); }
        internal override void Goto(float p) { m_goto(m_duration > 0 ? p / m_duration : 1); }

        /// <summary>Tweens from the value at start to end, or to start + end when relative.</summary>
        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            // In this stub every tween changes its value linearly, whereas DOTween tweens default
            // to an OutQuad ease.
            return DOTween.Add(new Tweener(duration, relative =>
            {
                T from = getter(), to = relative ? add(from, end) : end;
                return t => setter(lerp(from, to, t));
            }));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_items = new List<KeyValuePair<float, Tween>>();
        float m_lastStart;

        internal override float duration { get { return m_items.Count == 0 ? 0 : m_items.Max(i => i.Key + i.Value.Duration()); } }

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Join(Tween t) { return Insert(m_lastStart, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.s_tweens.Remove(t);
            m_lastStart = atPosition;
            m_items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            return this;
        }

        internal override void Startup() { }

        /// <summary>Each nested tween starts when the sequence first reaches it.</summary>
        internal override void Goto(float p)
        {
            foreach (var item in m_items)
            {
                if (!item.Value.m_started && p < item.Key)
                    continue;
                if (!item.Value.m_started)
                {
                    item.Value.m_started = true;
                    item.Value.Startup();
                }
                item.Value.Goto(Mathf.Clamp(p - item.Key, 0, item.Value.duration));
            }
        }
    }

    public class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();
        static Driver s_driver;

        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in s_tweens.ToList())
                    if (s_tweens.Contains(t) && t.Advance(Time.deltaTime))
                        s_tweens.Remove(t);
            }
        }

        /// <summary>
        /// This stub ignores all three arguments, whereas DOTween applies them as its recycling,
        /// safe-mode and logging settings. Here the call only creates the hidden driver object,
        /// once.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (s_driver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_driver = go.AddComponent<Driver>();
            }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            Init();
            s_tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
        }

        public static Sequence Sequence() { return Add(new Sequence()); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.m_relative = true;
            return t;
        }

        /// <summary>loops -1 plays for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_loops = loops;
            t.m_loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }

        /// <summary>Fast turns each angle the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Create(() => target.eulerAngles, e => target.rotation = Quaternion.Euler(e), endValue, duration, (a, b, t) =>
            {
                var d = b - a;
                for (int i = 0; i < 3 && mode == RotateMode.Fast; i++)
                    d[i] = (d[i] % 360 + 540) % 360 - 180;
                return a + d * t;
            }, (a, b) => a + b);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return DOTween.To(() => target.value, v => target.value = v, endValue, duration);
        }
    }
}
