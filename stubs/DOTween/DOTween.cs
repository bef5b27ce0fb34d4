// Stand-in for DOTween's DOTween class: creates sequences and keeps the live tweens, run by a hidden runner object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            // The runner is gone after a new scene: its tweens went with their objects.
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.isComplete) t.Goto(t.position + deltaTime);
                if (t.isComplete) tweens.Remove(t);
            }
        }
    }
}
