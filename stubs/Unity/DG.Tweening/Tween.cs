// Stand-in for DOTween's Tween, Tweener and Sequence: timed changes driven by the engine's frame loop (see DOTween).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float delay, duration, position, start;
        internal bool unscaled, started, done;
        internal int createdFrame;
        internal Object target;
        internal TweenCallback onStart, onComplete;
        internal float Length => delay + duration;

        /// <summary>Moves to time t (delay included): starts after the delay, applies the value, completes at the end. A destroyed target kills it silently.</summary>
        internal void Goto(float t)
        {
            if (done) return;
            if (target is not null && !target) { done = true; return; }
            position = t;
            if (t < delay) return;
            if (!started) { started = true; Startup(); Call(onStart); }
            bool end = t >= Length - 1e-5f;
            Apply(end || duration <= 0 ? 1 : (t - delay) / duration);
            if (end) { done = true; Call(onComplete); }
        }
        internal virtual void Startup() { }
        internal abstract void Apply(float k);

        internal static void Call(TweenCallback c)
        {
            try { c?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.startup = startup; this.apply = apply;
            DOTween.Add(this);
        }
        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float k) => apply?.Invoke(k);

        /// <summary>A tween of a value from its value at start to end (exactly end at k = 1).</summary>
        internal static Tweener To<T>(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default;
            return new Tweener(target, duration, () => from = get(), k => set(k >= 1 ? end : lerp(from, end, k)));
        }
    }

    /// <summary>Drives its children on its own timeline; they are not updated on their own.</summary>
    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();

        internal Sequence() => DOTween.Add(this);

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            t.start = duration;
            duration += t.Length;
            children.Add(t);
            return this;
        }

        internal override void Apply(float k)
        {
            foreach (var c in children) c.Goto(position - delay - c.start);
        }
    }
}
