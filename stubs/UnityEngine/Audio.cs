// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine, not rebuilt): state only; nothing makes sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        float m_Volume = 1f;
        [SerializeField]
        bool m_Loop;

        bool playing;
        bool paused;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Stored only: no clip ends here, so loop changes nothing, while in Unity a clip without
        /// loop stops at its end.
        /// </summary>
        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>True from Play until Stop, except while paused: no clip ever ends here.</summary>
        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip == null)
            {
                return;
            }
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            paused = playing;
        }

        public void UnPause()
        {
            paused = false;
        }
    }

    public class AudioClip : Object
    {
        AudioClip()
        {
        }
    }
}
