// Stand-in for EasyTouch (Hedgehog Team EasyTouch): static touch events fed by the host's "touch X Y" lines.
using System;
using UnityEngine;

public static class EasyTouch
{
    public delegate void GestureHandler(Gesture gesture);

    // Raised while a finger is on the screen (here once per touch, a tap is one frame long).
    public static event GestureHandler On_TouchDown;
    // Raised when the finger leaves the screen.
    public static event GestureHandler On_TouchUp;
    // Raised when a finger that moved leaves the screen; a tap does not move, so it does not raise it.
    public static event GestureHandler On_SwipeEnd;

    static bool enabled = true;

    // false: no touch events are raised until it is switched on again.
    public static void SetEnabled(bool enable)
    {
        enabled = enable;
    }

    // The camera that touches are seen through (the host gives screen points).
    public static void SetCamera(Camera cam)
    {
    }

    // Host entry for "touch X Y": a finger goes down and comes up at screenPos (pixels, origin bottom left,
    // within Screen.width x Screen.height). Raises On_TouchDown then On_TouchUp with a Gesture at that point.
    public static void SimulateTouch(Vector2 screenPos)
    {
        if (!enabled)
        {
            return;
        }
        Raise(On_TouchDown, NewGesture(screenPos));

        // a subscriber may have switched touches off while handling the down
        if (!enabled)
        {
            return;
        }
        Raise(On_TouchUp, NewGesture(screenPos));
    }

    // Host entry for "swipe X1 Y1 X2 Y2": a finger goes down at from, moves to to and leaves the screen there.
    // Raises On_TouchDown at from, then On_SwipeEnd and On_TouchUp at to (deltaPosition: the move).
    public static void SimulateSwipe(Vector2 from, Vector2 to)
    {
        if (!enabled)
        {
            return;
        }
        Raise(On_TouchDown, NewGesture(from));
        if (!enabled)
        {
            return;
        }
        Gesture end = NewGesture(to);
        end.deltaPosition = to - from;
        Raise(On_SwipeEnd, end);
        Raise(On_TouchUp, end);
    }

    static Gesture NewGesture(Vector2 screenPos)
    {
        Gesture g = new Gesture();
        g.position = screenPos;
        g.deltaPosition = Vector2.zero;
        return g;
    }

    // As in Unity, an exception from a subscriber is logged and the game goes on.
    static void Raise(GestureHandler handlers, Gesture g)
    {
        if (handlers == null)
        {
            return;
        }
        try
        {
            handlers(g);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
