// Stand-in for DOTween's Sequence: tweens, intervals and callbacks one after the other.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        class Entry
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        readonly List<Entry> entries = new List<Entry>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            entries.Add(new Entry { start = duration, tween = t });
            duration += t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            entries.Add(new Entry { start = duration, callback = callback });
            return this;
        }

        internal override void Goto(float p)
        {
            position = p;
            foreach (Entry e in entries)
            {
                if (e.done || p < e.start) continue;
                if (e.tween != null)
                {
                    e.tween.Goto(Mathf.Min(p - e.start, e.tween.duration));
                    e.done = e.tween.isComplete;
                }
                else
                {
                    e.done = true;
                    e.callback?.Invoke();
                }
                // Later entries wait until this one is over.
                if (!e.done) break;
            }
            if (p >= duration && entries.TrueForAll(e => e.done)) isComplete = true;
        }
    }
}
