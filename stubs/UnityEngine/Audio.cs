// Stand-in for UnityEngine.AudioSource and AudioListener (Unity 4 API): play state only; clips are blank (length 0).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        int m_StartFrame;
        float m_StartTime;
        float m_Volume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public AudioSource() { playOnAwake = true; }

        public void Play()
        {
            if (clip == null) return;
            m_Playing = true;
            m_StartFrame = Time.frameCount;
            m_StartTime = Time.time;
        }

        public void Stop() { m_Playing = false; }

        /// <summary>Playing from Play() until Stop(), the end of the clip (looping clips never end); the frame of Play() counts as playing.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                if (loop || Time.frameCount == m_StartFrame) return true;
                return Time.time - m_StartTime < clip.length;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        static float s_Volume = 1f;

        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = value; }
        }


        internal static void Reset()
        {
            s_Volume = 1f;
        }
    }
}
