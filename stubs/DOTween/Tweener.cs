// Stand-in for DOTween's Tweener: tweens one Vector3 value from where it is when first reached to an end value.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        Vector3 startValue;
        bool started;
        internal Ease ease = Ease.OutQuad;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Goto(float p)
        {
            position = p;
            // A tween whose target was destroyed is killed, as DOTween's safe mode does.
            if (target == null)
            {
                isComplete = true;
                return;
            }
            if (!started)
            {
                startValue = getter();
                started = true;
            }
            float t = duration > 0f ? Mathf.Clamp01(p / duration) : 1f;
            setter(startValue + (endValue - startValue) * DOVirtual.EasedValue(0f, 1f, t, ease));
            if (p >= duration) isComplete = true;
        }
    }
}
