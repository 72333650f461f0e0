// Stand-in for UnityEngine.Vector4 (Unity 4 API): 4D vector value type.
namespace UnityEngine
{
    public struct Vector4
    {
        public float w;

        public Vector4(float x, float y, float z, float w) { this.w = w; }
    }
}
