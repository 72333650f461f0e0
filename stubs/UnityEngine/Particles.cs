// Stand-in for UnityEngine.ParticleSystem and ParticleEmitter (Unity 4 API): play/emit state only.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        float m_StartSize = 1f;

        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public bool isPlaying { get { return m_Playing; } }

        public void Play() { Play(true); }

        /// <summary>Starts this system (and those on children when withChildren).</summary>
        public void Play(bool withChildren)
        {
            m_Playing = true;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                    p.m_Playing = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                    p.m_Playing = false;
        }
    }

    public class ParticleEmitter : Component
    {
        bool m_Emit = true;
        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
    }
}
