/*
 * Drives DOTween animations on a component's transform or UI text. A shared base handles the
 * enable, disable and core-loop lifecycle, and three subclasses animate position, scale and text
 * color. On enable, ResetValues restores the captured start values. If PlayOnEnable is set,
 * StartAnimation then kills any running tween before the subclass builds a new one, which may jump
 * ahead to the StartTime fraction of Duration. Disabling stops and kills the tween, and a
 * core-loop reset replays the enable path.
 */
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

namespace LorvaTor
{
    public class AnimatorBase : LateBehaviour, ICoreLoopEvents
    {
        [ReadOnly]
        public bool m_IsPlaying;

        public bool  PlayOnEnable;
        public bool  IsRelative;

        public float Duration   = 1f;
        public Ease  Ease       = Ease.Linear;
        /// <summary>
        /// In DOTween a loop count of -1 means the tween repeats forever.
        /// </summary>
        public int   LoopCount  = -1;

        public bool RandomStartTime;
        [Range(0f, 1f)]
        public float StartTime;

		public LoopType LoopType;

        protected Tween Tween;

        protected override void Init()
        {
            // The rolled value replaces the serialized StartTime and is reused by every later
            // StartAnimation.
            if (RandomStartTime) StartTime = Random.Range(0f, 1f);
        }

        protected override void Late_OnEnable()
        {
            // Restoring first makes a new tween start from the captured initial state rather than
            // where a previous tween stopped.
            ResetValues();

            if (PlayOnEnable) StartAnimation();
        }

        protected override void Late_OnDisable()
        {
            StopAnimation();
        }

        [Button]
        public virtual void ResetValues()
        {
        }

        public virtual void StartAnimation()
        {
            // Kills earlier tweens on this transform, and the last tween on any other target, so a
            // restart does not stack a second loop.
            transform.DOKill(this);
            Tween?.Kill();

            m_IsPlaying = true;
        }

        public virtual void StopAnimation()
        {
            // Stopping does not restore start values; that happens on the next enable or core-loop
            // reset.
            m_IsPlaying = false;

            transform.DOKill(this);
            Tween?.Kill();
        }
        
        // ### COREMANAGER

        public virtual void OnCoreLoop_Awake() {}
        public virtual void OnCoreLoop_Start() {}
        public virtual void OnCoreLoop_End() { }
        /// <summary>
        /// Restores start values and restarts only when PlayOnEnable is set.
        /// </summary>
        public virtual void OnCoreLoop_Reset() { Late_OnEnable(); }
    }

    public class Mover : AnimatorBase
    {
        public bool IsLocal;

        /// <summary>
        /// Captured in local or world space depending on IsLocal, which ResetValues reads again, so
        /// IsLocal should not change after Init.
        /// </summary>
        Vector3 m_InitialPosition;
        public Vector3 FinalPosition;

        protected override void Init()
        {
            base.Init();

            if (IsLocal) m_InitialPosition = transform.localPosition;
            else m_InitialPosition = transform.position;
        }

        [Button]
        public override void StartAnimation()
        {
            base.StartAnimation();

            if (IsLocal)
            {
                // With IsRelative, FinalPosition is treated as an offset from the current position
                // instead of a target.
                Tween = transform.DOLocalMove(FinalPosition, Duration).SetEase(Ease).SetRelative(IsRelative).SetLoops(LoopCount, LoopType);
            }
            else
            {
                Tween = transform.DOMove(FinalPosition, Duration).SetEase(Ease).SetRelative(IsRelative).SetLoops(LoopCount, LoopType);
            }

            // Example: Duration 2 and StartTime 0.25 give Goto(0.5, true), jumping half a second
            // in and continuing to play.
            if (StartTime > 0f && StartTime < 1f) Tween.Goto(Mathf.Lerp(0f, Duration, StartTime), true);
        }

        public override void ResetValues()
        {
            base.ResetValues();

            if (IsLocal) transform.localPosition = m_InitialPosition;
            else transform.position = m_InitialPosition;
        }
    }

    public class Scaler : AnimatorBase
    {
        Vector3 m_InitialScale;
        public Vector3 FinalScale;

        protected override void Init()
        {
            base.Init();

            // Always local scale, so the parent's scale still applies on top.
            m_InitialScale = transform.localScale;
        }

        [Button]
        public override void StartAnimation()
        {
            base.StartAnimation();

            Tween = transform.DOScale(FinalScale, Duration).SetEase(Ease).SetRelative(IsRelative).SetLoops(LoopCount, LoopType);

            if (StartTime > 0f && StartTime < 1f) Tween.Goto(Mathf.Lerp(0f, Duration, StartTime), true);
        }

        public override void ResetValues()
        {
            base.ResetValues();

            transform.localScale = m_InitialScale;
        }
    }

    public class TextBlinker : AnimatorBase
    {
        public Color Initial;
        public Color Final;

        [NotNull]
        public UnityEngine.UI.Text Text;

        protected override void Init()
        {
            base.Init();

            // Applies Initial through a zero-length tween rather than assigning the color
            // directly.
            Text.DOColor(Initial, 0);
        }

        [Button]
        public override void StartAnimation()
        {
            base.StartAnimation();

            // No SetRelative here, so IsRelative has no effect on color.
            Tween = Text.DOColor(Final, Duration).SetEase(Ease).SetLoops(LoopCount, LoopType);

            if (StartTime > 0f && StartTime < 1f) Tween.Goto(Mathf.Lerp(0f, Duration, StartTime), true);
        }

        public override void ResetValues()
        {
            base.ResetValues();

            Text.DOColor(Initial, 0);
        }
    }
}
