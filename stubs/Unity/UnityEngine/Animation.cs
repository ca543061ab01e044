// Stand-in for UnityEngine's animation types: Animator keeps its parameters and current states (no state machine runs), AnimationCurve evaluates its keys, Gradient holds keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> parameters = new();
        readonly Dictionary<int, string> states = new();

        [field: SerializeField] public Avatar avatar { get; set; }
        public bool isInitialized => true;

        /// <summary>FNV-1a of the name: the same number for the same name in every run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        // Layer -1 (any layer) is taken as layer 0. The state holds until the next Play or CrossFade: no transitions run.
        public void Play(string stateName, int layer = -1) => states[Math.Max(layer, 0)] = stateName;
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) =>
            Play(stateName, layer);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(states.GetValueOrDefault(layerIndex));

        // A trigger is a bool parameter set to true; nothing consumes it.
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => parameters[id] = 1;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => parameters.GetValueOrDefault(StringToHash(name));
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) => this.name = name;
        public bool IsName(string name) => name == this.name;
    }

    public class Avatar : Object { }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Curve = new Keyframe[0];

        /// <summary>A copy of the keys, sorted by time; setting replaces them.</summary>
        public Keyframe[] keys
        {
            get => (Keyframe[])m_Curve.Clone();
            set { m_Curve = (Keyframe[])value.Clone(); Array.Sort(m_Curve, (a, b) => a.time.CompareTo(b.time)); }
        }

        /// <summary>Hermite interpolation between the keys with their tangents; clamped to the first and last key outside them.</summary>
        public float Evaluate(float time)
        {
            var k = m_Curve;
            if (k.Length == 0) return 0;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
            {
                if (time > k[i].time) continue;
                Keyframe a = k[i - 1], b = k[i];
                float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return k[k.Length - 1].value;
        }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey { color = Color.white }, new GradientColorKey { color = Color.white, time = 1 } };
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }
}
