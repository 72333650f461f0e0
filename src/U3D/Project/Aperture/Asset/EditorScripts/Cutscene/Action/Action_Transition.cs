/*
 * Adds a Transition menu entry only; its Start and Update are empty.
 */
using UnityEngine;

[CutsceneEventOverrideName("Transition")]
[AddComponentMenu("Cutscene/Actions/Transition")]
public class Action_Transition : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
