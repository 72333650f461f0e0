// Stand-in for WhiteCat.PathDriver (WhiteCat tween/path asset): puts its object at a distance along a BezierPath.
using UnityEngine;

namespace WhiteCat
{
    public class PathDriver : MonoBehaviour
    {
        public BezierPath path;

        // Ignore: keep the object's rotation; SlerpNodes: turn it the way the path runs.
        public RotationMode rotationMode;

        // Moves the object to `distance` along the path.
        internal void Place(float distance)
        {
            if (path == null)
            {
                return;
            }
            Vector3 direction;
            transform.position = path.PointAt(distance, out direction);
            if (rotationMode == RotationMode.SlerpNodes && direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}
