// Stand-in for UnityEngine.ParticleSystem (Unity engine, not rebuilt): keeps whether it plays; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Plays this system and the systems below it, as Unity's Play() does.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.playing = true;
            }
        }

        /// <summary>Stops this system and the systems below it, as Unity's Stop() does.</summary>
        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.playing = false;
            }
        }
    }
}
