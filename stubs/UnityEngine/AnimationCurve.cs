// Stand-in for UnityEngine.AnimationCurve: keys sorted by time, evaluated linearly between them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private readonly List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return list.ToArray(); }
            set
            {
                list.Clear();
                if (value != null)
                {
                    list.AddRange(value);
                    list.Sort((a, b) => a.time.CompareTo(b.time));
                }
            }
        }

        public int length { get { return list.Count; } }

        // Returns the new key's index, or -1 when a key already sits at that time.
        public int AddKey(float time, float value)
        {
            int i = 0;
            while (i < list.Count && list[i].time < time)
            {
                i++;
            }
            if (i < list.Count && list[i].time == time)
            {
                return -1;
            }
            list.Insert(i, new Keyframe(time, value));
            return i;
        }

        // Linear between keys, held flat before the first and after the last; 0 with no keys.
        public float Evaluate(float time)
        {
            if (list.Count == 0)
            {
                return 0f;
            }
            if (time <= list[0].time)
            {
                return list[0].value;
            }
            for (int i = 1; i < list.Count; i++)
            {
                if (time <= list[i].time)
                {
                    Keyframe a = list[i - 1];
                    Keyframe b = list[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return list[list.Count - 1].value;
        }
    }
}
