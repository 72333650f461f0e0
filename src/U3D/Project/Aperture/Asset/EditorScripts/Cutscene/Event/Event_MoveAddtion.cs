/*
 * Moves an object instantly by adding a vector to its world position; the single-argument overload
 * moves this component's own object.
 */
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Move Addtion")]
[CutsceneEventOverrideName("Move Addtion")]
public class Event_MoveAddtion : CutsceneEvent
{
    [CutsceneEventExclude]
    public void MoveAddtion(Vector3 Addtion)
    {
        MoveAddtion(gameObject, Addtion);
    }

    public void MoveAddtion(GameObject obj, Vector3 Addtion)
    {
        obj.transform.position += Addtion;
    }   
}
