// Stand-in for Unity's AnimationCurve and Keyframe (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Tangents are not modelled: keys are joined by straight lines. Before the first key and after
    // the last the curve holds their values.
    [Serializable]
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe next = keys[i];
                if (time < next.time)
                {
                    Keyframe previous = keys[i - 1];
                    float f = (time - previous.time) / (next.time - previous.time);
                    return previous.value + (next.value - previous.value) * f;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
