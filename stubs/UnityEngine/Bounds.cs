// Stand-in for UnityEngine.Bounds (Unity 4 API): axis-aligned box (center and extents).
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        public Vector3 center { get { return m_Center; } }
        public Vector3 size { get { return m_Extents * 2f; } }
    }
}
