// Stand-in for DOTween's DOVirtual: eased values without a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            float t = lifetimePercentage;
            if (easeType == Ease.OutQuad) t = -t * (t - 2f);
            return from + (to - from) * t;
        }
    }
}
