// Stand-in for UnityEngine.ParticleSystem (Unity engine, not rebuilt): nothing is drawn, and
// nothing reads whether it plays.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
