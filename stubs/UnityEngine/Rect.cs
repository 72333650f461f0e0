// Stand-in for UnityEngine.Rect (Unity 4 API): 2D rectangle value.
namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float left, float top, float width, float height) { }
    }
}
