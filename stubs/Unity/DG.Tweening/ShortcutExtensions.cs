// Stand-in for DOTween's shortcut and settings extension methods: DOMove, DORotate, DOScale, DOShakeScale on Transform, DOAnchorPos on RectTransform, DOFade on Graphic; OnStart, OnComplete, SetDelay.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Every one of these tweens changes its value linearly with time in this stub, whereas DOTween
    /// applies its default ease, OutQuad unless changed.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Tweener.To(t, () => t.position, v => t.position = v, endValue, duration, Vector3.Lerp);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            Tweener.To(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration, Mathf.Lerp);

        /// <summary>RotateMode.Fast: the shortest way to the end rotation.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            t.DORotateQuaternion(Quaternion.Euler(endValue), duration);

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration) =>
            Tweener.To(t, () => t.rotation, q => t.rotation = q, endValue, duration, Quaternion.Lerp);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            Tweener.To(t, () => t.localScale, s => t.localScale = s, new Vector3(endValue, endValue, endValue), duration, Vector3.Lerp);

        /// <summary>Moves the scale through vibrato random points within strength of the start scale (shrinking if fadeOut) and back to it at the end.</summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Mathf.Max(1, vibrato);
            var points = new Vector3[n + 1];
            var from = Vector3.zero;
            return new Tweener(t, duration, () =>
            {
                from = t.localScale;
                for (int i = 1; i < n; i++)
                    points[i] = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * (strength * (fadeOut ? 1f - (float)i / n : 1f));
            }, k =>
            {
                float p = Mathf.Clamp01(k) * n;
                int i = System.Math.Min((int)p, n - 1);
                t.localScale = k >= 1 ? from : from + Vector3.Lerp(points[i], points[i + 1], p - i);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            Tweener.To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, Vector2.Lerp);

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Tweener.To(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration, Mathf.Lerp);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
    }
}
