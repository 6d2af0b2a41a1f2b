// Stands in for DOTween (DG.Tweening): the DOTween manager, DOVirtual and the Ease and LoopType enums.
// Tweens advance only in DOTween.ManualUpdate, which the engine stand-in calls once a frame.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Easing curves. Unset means the default ease (OutQuad).</summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutCubic,
        OutBounce,
    }

    /// <summary>How a loop starts again: from the start or backwards.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>The tween manager: runs every live tween, and kills them by id, by target or all.</summary>
    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            UnityEngine.EngineHost.Resetting += () =>
            {
                foreach (Tween tween in s_Tweens) tween.m_IsKilled = true;
                s_Tweens.Clear();
            };
        }

        internal static void Add(Tween i_Tween)
        {
            s_Tweens.Add(i_Tween);
        }

        /// <summary>
        /// Advances every tween by one frame; SetUpdate(true) tweens by the unscaled time. Tweens
        /// made during this call start at the next one.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            int count = s_Tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween tween = s_Tweens[i];
                if (tween.m_IsKilled) continue;
                try
                {
                    tween.Update(tween.m_IgnoreTimeScale ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a tween whose target fails is killed and reported.
                    tween.m_IsKilled = true;
                    UnityEngine.Debug.LogWarning("DOTween: a tween was killed by an error " + e);
                }
            }
            s_Tweens.RemoveAll(t => t.m_IsKilled);
        }

        /// <summary>To for a float: tweens what the getter reads to endValue through the setter.</summary>
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Float(null, getter, setter, endValue, duration);
        }

        /// <summary>Kills the tweens whose id or target is targetOrId; complete first sends them to their end.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            return KillWhere(t => ReferenceEquals(t.m_Target, targetOrId) || Equals(t.m_Id, targetOrId), complete);
        }

        /// <summary>Kills every tween; complete first sends each to its end.</summary>
        public static int KillAll(bool complete = false)
        {
            return KillWhere(t => true, complete);
        }

        internal static int KillWhere(Predicate<Tween> i_Match, bool i_Complete)
        {
            // A snapshot, because a completion callback may make or kill tweens.
            List<Tween> matches = s_Tweens.FindAll(t => !t.m_IsKilled && i_Match(t));
            foreach (Tween tween in matches)
            {
                if (tween.m_IsKilled) continue;
                if (i_Complete) tween.Complete();
                tween.m_IsKilled = true;
            }
            return matches.Count;
        }
    }

    /// <summary>Virtual tweens: delayed calls.</summary>
    public static class DOVirtual
    {
        /// <summary>
        /// Calls callback after delay seconds (real seconds when ignoreTimeScale); with SetLoops it
        /// calls back every delay seconds.
        /// </summary>
        public static Tween DelayedCall(float delay, Action callback, bool ignoreTimeScale = true)
        {
            float unused = 0f;
            Tween tween = ShortcutExtensions.Float(null, () => unused, x => unused = x, 1f, delay);
            tween.m_OnStepComplete = callback;
            tween.m_IgnoreTimeScale = ignoreTimeScale;
            return tween;
        }
    }
}
