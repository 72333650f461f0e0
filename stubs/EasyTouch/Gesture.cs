// Stand-in for Gesture (Hedgehog Team EasyTouch): what a touch event hands its subscribers.
using UnityEngine;

public class Gesture
{
    // Screen point of the finger, pixels from the bottom left corner.
    public Vector2 position;

    // Movement of the finger since the last event of this touch (zero for a tap).
    public Vector2 deltaPosition;
}
