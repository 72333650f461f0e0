// Stand-in for WhiteCat.BezierPath (WhiteCat tween/path asset): a path through points, laid out in its object's space.
using UnityEngine;

namespace WhiteCat
{
    public class BezierPath : MonoBehaviour
    {
        // The path's nodes in the object's local space (set in the editor); the path runs from node to node.
        public Vector3[] points = new Vector3[0];

        // Length of the whole path in world units.
        public float pathTotalLength
        {
            get
            {
                float length = 0f;
                for (int i = 1; i < points.Length; i++)
                {
                    length += Vector3.Distance(World(i - 1), World(i));
                }
                return length;
            }
        }

        Vector3 World(int i)
        {
            return transform.TransformPoint(points[i]);
        }

        // World point at `distance` along the path (clamped to its ends) and the way the path runs there.
        internal Vector3 PointAt(float distance, out Vector3 direction)
        {
            direction = Vector3.zero;
            if (points.Length == 0)
            {
                return transform.position;
            }
            if (points.Length == 1)
            {
                return World(0);
            }
            float left = Mathf.Max(distance, 0f);
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 a = World(i - 1);
                Vector3 b = World(i);
                float segment = Vector3.Distance(a, b);
                if (segment > 0f)
                {
                    direction = (b - a) / segment;
                }
                if (left <= segment || i == points.Length - 1)
                {
                    return segment > 0f ? a + direction * Mathf.Min(left, segment) : b;
                }
                left -= segment;
            }
            return World(points.Length - 1);
        }
    }
}
