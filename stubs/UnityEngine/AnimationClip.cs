// Stand-in for UnityEngine.AnimationClip: a blank clip that keeps the events added to it (none fires by itself).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> list = new List<AnimationEvent>();

        public float length { get; set; }

        public AnimationEvent[] events { get { return list.ToArray(); } }

        public void AddEvent(AnimationEvent evt)
        {
            list.Add(evt);
        }
    }
}
