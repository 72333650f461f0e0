// Stand-in for CutsceneAction (Cutscene editor framework): base of a timeline action component; its [CutsceneAction] method gets 0..1 over its duration.
using UnityEngine;

public class CutsceneAction : MonoBehaviour
{
    // Seconds from the start of the cutscene at which the action begins.
    public float startTime;

    // Seconds the action lasts; 0 gives the end value at once.
    public float duration;

    // The method that takes the action's value: its name or the name in its [CutsceneAction] attribute.
    public string methodName;

    // Called each frame while the action runs, with the share of its duration that has passed (0..1).
    internal void Drive(float value)
    {
        CutsceneCall.Invoke(this, methodName, new object[] { value }, true);
    }
}
