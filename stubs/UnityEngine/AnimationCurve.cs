// Stand-in for the Unity engine's AnimationCurve and Keyframe (keyed curves with cubic Hermite evaluation); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public int tangentMode;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
            tangentMode = 0;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // Returns a copy, as the engine does; set replaces every key (kept sorted by time).
        public Keyframe[] keys
        {
            get { return _keys.ToArray(); }
            set
            {
                _keys = new List<Keyframe>(value ?? new Keyframe[0]);
                _keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return _keys.Count; } }

        private void SmoothTangents(int index)
        {
            Keyframe k = _keys[index];
            float slope = 0f;
            if (index > 0 && index < _keys.Count - 1)
            {
                Keyframe prev = _keys[index - 1];
                Keyframe next = _keys[index + 1];
                slope = (next.value - prev.value) / (next.time - prev.time);
            }
            else if (index > 0)
            {
                Keyframe prev = _keys[index - 1];
                slope = (k.value - prev.value) / (k.time - prev.time);
            }
            else if (index < _keys.Count - 1)
            {
                Keyframe next = _keys[index + 1];
                slope = (next.value - k.value) / (next.time - k.time);
            }
            k.inTangent = slope;
            k.outTangent = slope;
            _keys[index] = k;
        }

        // Outside the keys the curve holds the first or last value.
        public float Evaluate(float time)
        {
            int count = _keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            // Unity instead follows the curve's preWrapMode and postWrapMode, which this stub
            // lacks, so a curve set to loop or ping-pong in Unity gives the clamped end value
            // here.
            if (count == 1 || time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            if (time >= _keys[count - 1].time)
            {
                return _keys[count - 1].value;
            }
            int i = 0;
            while (i < count - 2 && time >= _keys[i + 1].time)
            {
                i++;
            }
            Keyframe k0 = _keys[i];
            Keyframe k1 = _keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
