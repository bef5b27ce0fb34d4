// Stand-in for UnityEngine.AudioSource: isPlaying follows Play and Stop, and a source that does not loop
// stops when its clip ends (the art is missing: every clip is a blank one of ClipSeconds); no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        internal const float ClipSeconds = 0.5f;

        bool playing;
        float startTime;

        public bool loop { get; set; }

        public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup - startTime < ClipSeconds); } }

        public void Play()
        {
            if (!isPlaying)
                Debug.Log("[audio] play " + name);
            playing = true;
            startTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
