// Stand-in for DOTween (DG.Tweening): a small working replacement. Tweens interpolate on the
// frame loop, driven by one hidden component; only the calls the game makes are here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal float m_Duration;
        internal int m_Loops = 1;
        internal bool m_Unscaled;
        internal bool m_Killed;
        private float m_Elapsed;
        private int m_DoneLoops;

        /// <summary>
        /// Moves the tween to a time within one loop.
        /// </summary>
        internal abstract void Goto(float time);
        internal virtual void Rewind() { }

        /// <summary>
        /// Returns true once every loop has run.
        /// </summary>
        internal bool Advance(float dt)
        {
            m_Elapsed += dt;
            while (m_Elapsed >= m_Duration)
            {
                Goto(m_Duration);
                m_Elapsed -= m_Duration;
                if (m_Loops != -1 && ++m_DoneLoops >= m_Loops || m_Duration <= 0)
                {
                    return true;
                }
                Rewind();
            }
            Goto(m_Elapsed);
            return false;
        }
    }

    public class Tweener : Tween
    {
        private Func<Action<float>> m_Begin;
        private Action<float> m_Apply;

        /// <summary>
        /// begin reads the start value when the tween first runs and returns the setter for a
        /// progress from 0 to 1.
        /// </summary>
        internal Tweener(Func<Action<float>> begin, float duration)
        {
            m_Begin = begin;
            m_Duration = duration;
        }

        internal override void Goto(float time)
        {
            if (m_Apply == null)
            {
                m_Apply = m_Begin();
            }
            // Progress is applied linearly here; DOTween eases with OutQuad by default.
            m_Apply(m_Duration <= 0 ? 1 : time / m_Duration);
        }

        /// <summary>
        /// Each new loop reads the start value again from the target, which the last loop left at
        /// the end value; DOTween's Restart loops jump back to the value captured when the tween
        /// first started.
        /// </summary>
        internal override void Rewind() { m_Apply = null; }
    }

    public class Sequence : Tween
    {
        private List<Tween> m_Tweens = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.s_Running.Remove(t);
            m_Tweens.Add(t);
            m_Duration += t.m_Duration;
            return this;
        }

        internal override void Goto(float time)
        {
            float start = 0;
            foreach (Tween t in m_Tweens)
            {
                if (time >= start)
                {
                    t.Goto(Math.Min(time - start, t.m_Duration));
                }
                start += t.m_Duration;
            }
        }

        internal override void Rewind()
        {
            m_Tweens.ForEach(t => t.Rewind());
        }
    }

    public static class DOTween
    {
        internal static List<Tween> s_Running = new List<Tween>();
        private static DOTweenComponent s_Component;

        internal static T Run<T>(T t) where T : Tween
        {
            if (!s_Component)
            {
                s_Component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            s_Running.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Run(new Tweener(() =>
            {
                float from = getter();
                return p => setter(from + (endValue - from) * p);
            }, duration));
        }

        public static Sequence Sequence()
        {
            return Run(new Sequence());
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tween t in DOTween.s_Running.ToArray())
            {
                if (t.m_Killed || t.Advance(t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    DOTween.s_Running.Remove(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops;
            return t;
        }

        /// <summary>
        /// true: the tween runs on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.m_Unscaled = isIndependentUpdate;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Safe on a null tween, as in DOTween.
        /// </summary>
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.m_Killed = true;
                DOTween.s_Running.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Run(new Tweener(() =>
            {
                Vector3 from = target.localEulerAngles;
                // Lerps each Euler angle on its own, so 350 to 10 turns the long way; DOTween's
                // default RotateMode.Fast takes the shortest route.
                return p => target.localEulerAngles = Vector3.Lerp(from, endValue, p);
            }, duration));
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        }
    }
}

namespace DG.Tweening.Core
{
    internal static class Namespace { }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class Namespace { }
}
