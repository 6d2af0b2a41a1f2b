// Stands in for DOTween (DG.Tweening): the shortcut extensions the project calls on Unity components
// (Transform move/rotate/scale, Rigidbody move, Camera field of view, Graphic and SpriteRenderer
// colour and fade) and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Tweens a component's value from its current one (read when the tween starts) to endValue.</summary>
    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float, float> s_LerpFloat = (a, b, t) => a + (b - a) * t;
        static readonly Func<float, float, float> s_AddFloat = (a, b) => a + b;
        static readonly Func<Vector3, Vector3, float, Vector3> s_LerpVector3 = (a, b, t) => a + (b - a) * t;
        static readonly Func<Vector3, Vector3, Vector3> s_AddVector3 = (a, b) => a + b;
        static readonly Func<Color, Color, float, Color> s_LerpColor = (a, b, t) => a + (b - a) * t;
        static readonly Func<Color, Color, Color> s_AddColor = (a, b) => a + b;
        static readonly Func<Quaternion, Quaternion, float, Quaternion> s_LerpRotation = (a, b, t) => Quaternion.SlerpUnclamped(a, b, t);
        static readonly Func<Quaternion, Quaternion, Quaternion> s_AddRotation = (a, b) => a * b;

        internal static Tween Float(object i_Target, Func<float> i_Getter, Action<float> i_Setter, float i_End, float i_Duration)
        {
            return new TweenCore<float>(i_Target, i_Getter, i_Setter, i_End, i_Duration, s_LerpFloat, s_AddFloat);
        }

        static Tween Vector(object i_Target, Func<Vector3> i_Getter, Action<Vector3> i_Setter, Vector3 i_End, float i_Duration)
        {
            return new TweenCore<Vector3>(i_Target, i_Getter, i_Setter, i_End, i_Duration, s_LerpVector3, s_AddVector3);
        }

        static Tween Rotation(object i_Target, Func<Quaternion> i_Getter, Action<Quaternion> i_Setter, Vector3 i_End, float i_Duration)
        {
            return new TweenCore<Quaternion>(i_Target, i_Getter, i_Setter, Quaternion.Euler(i_End), i_Duration, s_LerpRotation, s_AddRotation);
        }

        /// <summary>Tweens the y of the position the getter and setter read and write.</summary>
        static Tween PositionY(object i_Target, Func<Vector3> i_Getter, Action<Vector3> i_Setter, float i_End, float i_Duration)
        {
            return Float(i_Target, () => i_Getter().y, y =>
            {
                Vector3 position = i_Getter();
                position.y = y;
                i_Setter(position);
            }, i_End, i_Duration);
        }

        /// <summary>Tweens the alpha of the colour the getter and setter read and write.</summary>
        static Tween Alpha(object i_Target, Func<Color> i_Getter, Action<Color> i_Setter, float i_End, float i_Duration)
        {
            return Float(i_Target, () => i_Getter().a, a =>
            {
                Color color = i_Getter();
                color.a = a;
                i_Setter(color);
            }, i_End, i_Duration);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return PositionY(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return PositionY(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        /// <summary>Rotates to the Euler angles endValue by the shortest way.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotation(target, () => target.rotation, q => target.rotation = q, endValue, duration);
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotation(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>Scales uniformly to endValue on every axis.</summary>
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Moves the body through MovePosition.</summary>
        public static Tween DOMove(this Rigidbody target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, target.MovePosition, endValue, duration);
        }

        public static Tween DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Float(target, () => target.fieldOfView, f => target.fieldOfView = f, endValue, duration);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return new TweenCore<Color>(target, () => target.color, c => target.color = c, endValue, duration, s_LerpColor, s_AddColor);
        }

        /// <summary>Tweens the alpha of the colour.</summary>
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>Kills the tweens of this component (its target); complete sends them to their end first.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            // Only tweens whose target is this component are matched here, whereas DOTween's
            // DOKill goes through DOTween.Kill, which also kills tweens whose id equals the
            // component.
            return DOTween.KillWhere(t => ReferenceEquals(t.m_Target, target), complete);
        }
    }
}
