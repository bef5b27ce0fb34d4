// Stand-in for UnityEngine.AudioSource: isPlaying follows Play and Stop; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying)
                Debug.Log("[audio] play " + name);
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
