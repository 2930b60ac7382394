// Stand-in for DOTween's ShortcutExtensions: tweens on Transform, Camera and AudioSource, and DOKill by target.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub's DOMove family takes no snapping argument, unlike DOTween, whose versions
        /// accept an optional snapping flag.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, endValue, duration,
                Plugins.LerpVector3, Plugins.AddVector3);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.x,
                v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration, Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.y,
                v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration, Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration,
                Plugins.LerpVector3, Plugins.AddVector3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.x,
                v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y,
                v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration,
                Plugins.LerpVector3, Plugins.AddVector3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration,
                Plugins.LerpVector3, Plugins.AddVector3, Plugins.RotateEnd(mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new ValueTweener<Vector3>(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration,
                Plugins.LerpVector3, Plugins.AddVector3, Plugins.RotateEnd(mode));
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new ValueTweener<Quaternion>(target, () => target.rotation, v => target.rotation = v, endValue, duration,
                Plugins.SlerpQuaternion, Plugins.AddQuaternion);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return new ShakeTweener(target, () => target.localPosition,
                v => target.localPosition = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v,
                (angle, length) => new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f) * length,
                duration, strength, vibrato, randomness, fadeOut);
        }

        /// <summary>
        /// This stub shakes only around the Z axis, unlike DOTween, whose float-strength
        /// DOShakeRotation shakes around all three axes.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return new ShakeTweener(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v),
                (angle, length) => new Vector3(0f, 0f, Mathf.Cos(angle * Mathf.Deg2Rad) * length),
                duration, strength, vibrato, randomness, fadeOut);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration,
                Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            if (endValue < 0f) endValue = 0f;
            else if (endValue > 1f) endValue = 1f;
            return new ValueTweener<float>(target, () => target.volume, v => target.volume = v, endValue, duration,
                Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(target, complete);
        }
    }
}
