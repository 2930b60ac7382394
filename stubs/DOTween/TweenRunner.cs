// Stand-in for DOTween's update loop: runs the tweens on the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        // called by the engine loop once a frame, after Update and coroutines
        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] running = tweens.ToArray();
            foreach (Tween t in running)
            {
                if (!t.active) continue;
                if (t.TargetDestroyed)
                {
                    Remove(t);
                    continue;
                }
                bool completed;
                try
                {
                    completed = t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Remove(t);
                    Debug.LogException(e);
                    continue;
                }
                if (completed)
                {
                    Remove(t);
                    t.CallOnComplete();
                }
            }
        }

        // called by Engine.Reset
        internal static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        // Kills the tweens of a target; with complete, each first jumps to its end and runs its OnComplete.
        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                Remove(t);
                count++;
                if (complete && t.loops >= 0)
                {
                    t.GotoEnd();
                    t.CallOnComplete();
                }
            }
            return count;
        }

        static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }
    }
}
