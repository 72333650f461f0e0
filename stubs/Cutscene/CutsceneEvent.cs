// Stand-in for CutsceneEvent (Cutscene editor framework): base of a timeline event component; its method is called once at startTime.
using UnityEngine;

public class CutsceneEvent : MonoBehaviour
{
    // Seconds from the start of the cutscene at which the event fires.
    public float startTime;

    // The method of this component that the event calls (overloads chosen by the parameters),
    // not one marked [CutsceneEventExclude].
    public string methodName;

    // The arguments it is called with.
    public object[] parameters;

    internal void Fire()
    {
        CutsceneCall.Invoke(this, methodName, parameters == null ? new object[0] : parameters, false);
    }
}
