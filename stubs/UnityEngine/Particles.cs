// Stand-in for UnityEngine.ParticleSystem and ParticleEmitter (Unity 4 API): state only.
namespace UnityEngine
{
    /// <summary>
    /// Holds settings only: Play and Stop do nothing here, unlike Unity, where they start and stop
    /// emission.
    /// </summary>
    public class ParticleSystem : Component
    {
        float m_StartSize = 1f;

        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren) { }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren) { }
    }

    public class ParticleEmitter : Component
    {
        bool m_Emit = true;
        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
    }
}
