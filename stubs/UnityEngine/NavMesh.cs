// Stand-in for UnityEngine.NavMesh and NavMeshPath (Unity 4 API): no baked mesh, so a path is the straight line.
namespace UnityEngine
{
    public sealed class NavMeshPath
    {
        Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }

        internal void Set(Vector3[] corners)
        {
            m_Corners = corners;
        }
    }

    public static class NavMesh
    {
        /// <summary>The straight path from source to target (two corners).</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            if (path == null) return false;
            path.Set(new Vector3[] { sourcePosition, targetPosition });
            return true;
        }
    }
}
