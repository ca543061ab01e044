/*
 * Internal tween contract: timing settings, a per-step TweenValue call taking a float, a target
 * check and a finish hook.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions.Tweens
{
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
        void Finished();
    }
}
