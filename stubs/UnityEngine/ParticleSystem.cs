// Stand-in for UnityEngine.ParticleSystem: remembers that it was played; emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Simulate(float t, bool withChildren, bool restart)
        {
        }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
