// Stand-in for WhiteCat's enums (WhiteCat tween/path asset): how a path driver turns its target, how a tween wraps at its end.
namespace WhiteCat
{
    // How a PathDriver turns its target: Ignore leaves the rotation alone, SlerpNodes turns it along the path.
    public enum RotationMode
    {
        Ignore,
        SlerpNodes,
    }

    // What a TweenInterpolator does at its end (WhiteCat's own, not UnityEngine.WrapMode): Clamp stops there.
    public enum WrapMode
    {
        Clamp,
    }
}
