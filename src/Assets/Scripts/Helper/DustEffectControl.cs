/*
 * Shows this object's children only while the local player is in the Run state and hides them
 * otherwise, and writes visibility only when it changes. Start caches the children, and the first
 * child's active flag stands for the whole group.
 */
using UnityEngine;

public class DustEffectControl : MonoBehaviour 
{
    PlayerBehaviour pb;

    Transform myTransform;

    public Transform[] childTransform;

	void Start () 
    {
        pb = (GameFlow.Instance.LocalPlayerObj).GetComponent<PlayerBehaviour>();

        myTransform = transform;

        // The child list is fixed at Start, so children added later are never toggled.
        childTransform = new Transform[myTransform.childCount];
        
        for (int i = 0; i < myTransform.childCount; i++)
        {
            childTransform[i] = myTransform.GetChild(i);
        }
	}

    void Update()
    {
        // With no children there is nothing to toggle, and reading the first child would fail.
        if(childTransform.Length < 1)
        {
            return;
        }

        if (pb.CurrentState == (long)StateMachine.StateType.Run)
        {
            if(!VisibleState)
            {
                VisibleState = true;
            }
            return;
        }
        else
        {
            if (VisibleState)
            {
                VisibleState = false;
            }
        }

    }

    bool VisibleState
    {       
        get
        {
            // Only the first child is read, on the assumption that all children share its state.
            return childTransform[0].active;
        }
        set
        {
            for (int i = 0; i < childTransform.Length; i++)
            {
                childTransform[i].active = value;
            }
        }
    }
}
