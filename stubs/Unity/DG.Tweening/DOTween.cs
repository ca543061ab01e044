// Stand-in for DOTween's DOTween and DOVirtual: the running tweens, advanced once a frame by the engine (Engine.frameUpdate) and dropped by Engine.Reset.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly System.Collections.Generic.List<Tween> tweens = new System.Collections.Generic.List<Tween>();
        static bool hooked;

        static DOTween() => Engine.onReset += () => { tweens.Clear(); hooked = false; };

        public static Sequence Sequence() => new Sequence();

        /// <summary>A tween starts moving on the frame after the one it was created in.</summary>
        internal static void Add(Tween t)
        {
            if (!hooked) { Engine.frameUpdate += Update; hooked = true; }
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
                if (!t.done && t.createdFrame != Time.frameCount)
                    t.Goto(t.position + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
            tweens.RemoveAll(t => t.done);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Tweener(null, 0, null, null) { delay = delay, onComplete = callback, unscaled = ignoreTimeScale };

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            new Tweener(null, duration, null, k => onVirtualUpdate(k >= 1 ? to : Mathf.Lerp(from, to, k)));
    }
}
