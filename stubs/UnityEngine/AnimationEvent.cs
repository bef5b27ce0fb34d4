// Stand-in for UnityEngine.AnimationEvent: a method name to call at a time of a clip.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }
}
