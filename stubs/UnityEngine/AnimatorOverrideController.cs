// Stand-in for UnityEngine.AnimatorOverrideController: holds its controller and clip pairs (none unless set).
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClipPair[] clips { get; set; } = new AnimationClipPair[0];
    }
}
