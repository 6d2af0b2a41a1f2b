// Stands in for DOTween (DG.Tweening): the Tween with its settings (ease, delay, loops, relative, From,
// update mode, id, OnComplete, Goto, Kill), the typed tween that reads and writes a value, and the ease curves.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// A tween: after its delay it reads its start value and eases towards its end value over its
    /// duration, loop by loop; at the end it applies the final value, calls OnComplete and dies.
    /// </summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal object m_Id;
        internal bool m_IgnoreTimeScale;
        internal bool m_IsRelative;
        internal bool m_IsKilled;
        internal Action m_OnStepComplete;

        float m_Duration;
        float m_Delay;
        bool m_IsStarted;
        Action m_OnComplete;
        Ease m_Ease = Ease.Unset;
        int m_Loops = 1;
        LoopType m_LoopType = LoopType.Restart;
        bool m_IsPlaying = true;
        float m_Elapsed;
        int m_LoopsDone;

        internal Tween(object i_Target, float i_Duration)
        {
            m_Target = i_Target;
            m_Duration = Math.Max(0f, i_Duration);
            DOTween.Add(this);
        }

        /// <summary>Reads the start value (and makes a relative end value absolute).</summary>
        protected abstract void Startup();

        /// <summary>Swaps the end value with the current one and jumps to it.</summary>
        protected abstract void StartupFrom();

        /// <summary>Applies the value at i_Position (0 start, 1 end).</summary>
        protected abstract void Apply(float i_Position);

        public Tween SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        /// <summary>Waits delay seconds before starting (once, not before every loop).</summary>
        public Tween SetDelay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        /// <summary>Plays loops times; -1 loops for ever (and never completes).</summary>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            m_Loops = loops < 0 ? -1 : Math.Max(1, loops);
            m_LoopType = loopType;
            return this;
        }

        /// <summary>With true the end value is an offset from the start value.</summary>
        public Tween SetRelative(bool isRelative = true)
        {
            m_IsRelative = isRelative;
            return this;
        }

        /// <summary>With true the tween runs on unscaled time (ignores Time.timeScale).</summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            m_IgnoreTimeScale = isIndependentUpdate;
            return this;
        }

        /// <summary>Any object, to kill the tween by it with DOTween.Kill.</summary>
        public Tween SetId(object id)
        {
            m_Id = id;
            return this;
        }

        /// <summary>Called once, after the final value is applied.</summary>
        public Tween OnComplete(Action action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>Goes from the given value to the current one: jumps to the given value now.</summary>
        public Tween From()
        {
            if (!m_IsStarted && !m_IsKilled)
            {
                m_IsStarted = true;
                StartupFrom();
            }
            return this;
        }

        /// <summary>Sends the tween to time position to (delay skipped), and plays on if andPlay.</summary>
        public void Goto(float to, bool andPlay = false)
        {
            if (m_IsKilled) return;
            m_Elapsed = m_Delay + Math.Max(0f, to);
            m_IsPlaying = andPlay;
            Render(m_Elapsed - m_Delay);
        }

        /// <summary>Kills the tween where it is.</summary>
        public void Kill()
        {
            m_IsKilled = true;
        }

        internal void Update(float i_DeltaTime)
        {
            if (!m_IsPlaying) return;
            if (IsTargetDestroyed())
            {
                m_IsKilled = true;
                return;
            }
            m_Elapsed += i_DeltaTime;
            if (m_Elapsed < m_Delay) return;
            Render(m_Elapsed - m_Delay);
        }

        /// <summary>Sends a tween with an end to it (OnComplete included); endless loops have none.</summary>
        internal void Complete()
        {
            if (m_Loops < 0 || IsTargetDestroyed()) return;
            Render(m_Duration * m_Loops);
        }

        bool IsTargetDestroyed()
        {
            return m_Target is UnityEngine.Object unityObject && unityObject == null;
        }

        void Render(float i_Position)
        {
            if (!m_IsStarted)
            {
                m_IsStarted = true;
                Startup();
            }

            bool endless = m_Loops < 0;
            bool finished;
            int loop;
            int loopsDone;
            float progress;
            if (m_Duration <= 0f)
            {
                // A zero-length tween ends at once; an endless one ends a loop on every update.
                finished = !endless;
                loop = endless ? m_LoopsDone : m_Loops - 1;
                loopsDone = endless ? m_LoopsDone + 1 : m_Loops;
                progress = 1f;
            }
            else if (!endless && i_Position >= m_Duration * m_Loops)
            {
                finished = true;
                loop = m_Loops - 1;
                loopsDone = m_Loops;
                progress = 1f;
            }
            else
            {
                finished = false;
                loop = (int)Math.Floor(i_Position / m_Duration);
                loopsDone = loop;
                progress = (i_Position - loop * m_Duration) / m_Duration;
            }

            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) progress = 1f - progress;
            float eased = EaseCurves.Evaluate(m_Ease, progress);
            Apply(eased);

            while (m_LoopsDone < loopsDone && !m_IsKilled)
            {
                m_LoopsDone++;
                Call(m_OnStepComplete);
            }
            if (finished && !m_IsKilled)
            {
                m_IsKilled = true;
                Call(m_OnComplete);
            }
        }

        static void Call(Action i_Callback)
        {
            if (i_Callback == null) return;
            // As DOTween's safe mode: an error in a callback is reported and does not stop the others.
            try
            {
                i_Callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween callback threw " + e);
            }
        }
    }

    /// <summary>A tween of one value of type T, read and written through a getter and a setter.</summary>
    internal sealed class TweenCore<T> : Tween
    {
        readonly Func<T> m_Getter;
        readonly Action<T> m_Setter;
        readonly Func<T, T, float, T> m_Lerp;
        readonly Func<T, T, T> m_Add;
        T m_StartValue;
        T m_EndValue;

        internal TweenCore(object i_Target, Func<T> i_Getter, Action<T> i_Setter, T i_EndValue, float i_Duration,
            Func<T, T, float, T> i_Lerp, Func<T, T, T> i_Add)
            : base(i_Target, i_Duration)
        {
            m_Getter = i_Getter;
            m_Setter = i_Setter;
            m_EndValue = i_EndValue;
            m_Lerp = i_Lerp;
            m_Add = i_Add;
        }

        protected override void Startup()
        {
            m_StartValue = m_Getter();
            if (m_IsRelative) m_EndValue = m_Add(m_StartValue, m_EndValue);
        }

        protected override void StartupFrom()
        {
            T current = m_Getter();
            m_StartValue = m_IsRelative ? m_Add(current, m_EndValue) : m_EndValue;
            m_EndValue = current;
            m_Setter(m_StartValue);
        }

        protected override void Apply(float i_Position)
        {
            m_Setter(m_Lerp(m_StartValue, m_EndValue, i_Position));
        }
    }

    /// <summary>The ease curves (Robert Penner's equations) over 0..1.</summary>
    internal static class EaseCurves
    {
        internal static float Evaluate(Ease i_Ease, float t)
        {
            switch (i_Ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return Out(t, 3);
                case Ease.OutBounce: return OutBounce(t);
                default: return Out(t, 2); // OutQuad, DOTween's default ease (Unset)
            }
        }

        static float Out(float t, int i_Power) => 1f - MathF.Pow(1f - t, i_Power);

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
