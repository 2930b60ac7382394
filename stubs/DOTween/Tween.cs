// Stand-in for DOTween's Tween, Tweener, TweenCallback, LoopType and RotateMode: a tween's settings and its playback.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// Only two modes exist here; DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        /// <summary>
        /// These settings are internal in this stub, while DOTween's Tween exposes fields such as
        /// target, timeScale and onComplete publicly.
        /// </summary>
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease easeType = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;

        internal bool active = true;
        bool delayComplete;
        bool startupDone;
        float elapsedDelay;
        float elapsed;

        internal abstract void Startup();
        internal abstract void Apply(float easedPosition, int loopIndex);

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object obj = target as UnityEngine.Object;
                return !ReferenceEquals(obj, null) && obj == null;
            }
        }

        // Advances the tween; returns true when it has just completed all its loops.
        internal bool Update(float deltaTime)
        {
            if (!delayComplete)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay) return false;
                deltaTime = elapsedDelay - delay;
                delayComplete = true;
            }
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            elapsed += deltaTime;

            if (loops >= 0 && (duration <= 0f || elapsed >= duration * Math.Max(loops, 1)))
            {
                GotoEnd();
                return true;
            }
            if (duration <= 0f) return false;

            int loopIndex = (int)(elapsed / duration);
            float t = (elapsed - loopIndex * duration) / duration;
            ApplyAt(t, loopIndex);
            return false;
        }

        internal void GotoEnd()
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            ApplyAt(1f, Math.Max(loops, 1) - 1);
        }

        void ApplyAt(float t, int loopIndex)
        {
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) t = 1f - t;
            Apply(EaseManager.Evaluate(easeType, t), loopType == LoopType.Incremental ? loopIndex : 0);
        }

        internal void CallOnComplete()
        {
            if (onComplete == null) return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Empty in this stub, while DOTween's Tweener adds ChangeStartValue, ChangeEndValue and
    /// ChangeValues.
    /// </summary>
    public abstract class Tweener : Tween
    {
    }

    // A tweener over one value of type T, read and written through its target's property.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly Func<T, T, T> adjustEnd;
        T from;
        T to;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> adjustEnd = null)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            this.adjustEnd = adjustEnd;
            TweenRunner.Add(this);
        }

        internal override void Startup()
        {
            from = getter();
            if (isRelative && add != null) to = add(from, endValue);
            else if (adjustEnd != null) to = adjustEnd(from, endValue);
            else to = endValue;
        }

        internal override void Apply(float easedPosition, int loopIndex)
        {
            setter(lerp(from, to, loopIndex + easedPosition));
        }
    }

    // A shake: a path of random offsets around the start value, shrinking when fadeOut is set, back to the start at the end.
    internal sealed class ShakeTweener : Tweener
    {
        readonly Func<UnityEngine.Vector3> getter;
        readonly Action<UnityEngine.Vector3> setter;
        readonly Func<float, float, UnityEngine.Vector3> offset;
        readonly float strength;
        readonly int vibrato;
        readonly float randomness;
        readonly bool fadeOut;
        UnityEngine.Vector3 start;
        UnityEngine.Vector3[] points;

        // offset(angle in degrees, length) gives the offset of one shake point.
        internal ShakeTweener(object target, Func<UnityEngine.Vector3> getter, Action<UnityEngine.Vector3> setter,
            Func<float, float, UnityEngine.Vector3> offset, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.offset = offset;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.fadeOut = fadeOut;
            easeType = Ease.Linear;
            TweenRunner.Add(this);
        }

        internal override void Startup()
        {
            start = getter();
            int count = Math.Max(2, (int)(vibrato * duration));
            points = new UnityEngine.Vector3[count + 1];
            points[0] = UnityEngine.Vector3.zero;
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < count; i++)
            {
                if (i > 1) angle += 180f + UnityEngine.Random.Range(-randomness, randomness) * 0.5f;
                float length = fadeOut ? strength * (count - i) / count : strength;
                points[i] = offset(angle, length);
            }
            points[count] = UnityEngine.Vector3.zero;
        }

        internal override void Apply(float easedPosition, int loopIndex)
        {
            int last = points.Length - 1;
            float x = UnityEngine.Mathf.Clamp01(easedPosition) * last;
            int i = Math.Min((int)x, last - 1);
            setter(start + UnityEngine.Vector3.LerpUnclamped(points[i], points[i + 1], x - i));
        }
    }
}
