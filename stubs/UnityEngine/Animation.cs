// Stand-in for UnityEngine.Animation (legacy): remembers that a clip was played; animates nothing.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play(string animation)
        {
            isPlaying = true;
            return true;
        }
    }
}
