// Stand-in for UnityEngine.NavMesh and NavMeshPath (Unity 4 API): no baked mesh, so a path is the straight line.
namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public sealed class NavMeshPath
    {
        Vector3[] m_Corners = new Vector3[0];

        public NavMeshPath() { status = NavMeshPathStatus.PathInvalid; }

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get; private set; }

        internal void Set(Vector3[] corners, NavMeshPathStatus st)
        {
            m_Corners = corners;
            status = st;
        }
    }

    public static class NavMesh
    {
        /// <summary>The straight path from source to target (two corners).</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            if (path == null) return false;
            path.Set(new Vector3[] { sourcePosition, targetPosition }, NavMeshPathStatus.PathComplete);
            return true;
        }
    }
}
