/*
 * Drives a swinging rope built from child bones named Bone001 onward. Start gives each bone a
 * RopeNodeControl pointing back here and an item typed Rope, then gives the bones small trigger
 * boxes. Update starts the idle "run" loop once the player comes within disMax. When a node
 * reports contact, IntoIt swaps the bone triggers for one long collider on Bone004. It then
 * crossfades to "run01" at a matching phase and puts the player into GraspingRope with Bone004 as
 * its axis; OuttoIt crossfades back and CatoffRope drops the player into Fall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RopeControl : MonoBehaviour
{
    private enum eRopeState
    {
        Straight,
        Curve,
    }

    private List<Transform> nodes;
    private RopeNodeControl axisObj;
    private Animation anim;
    private PlayerBehaviour pb;
    private ScenceInteractItem item;

    private bool started = false;
    private bool swinged = false;
    private float lastAniTime = 0;
    /// <summary>
    /// Distance in world units at which the rope starts moving.
    /// </summary>
    private float disMax = 8.6f;

    Transform playerTransform;
    Transform myTransform;
    void Start()
    {
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        playerTransform = pb.transform;
        myTransform = this.transform;

        anim = gameObject.GetComponentInChildren<Animation>();
        item = GetComponent<ScenceInteractItem>();
        if (!string.IsNullOrEmpty(item.InnerData.simpleData))
        {
        }

        nodes = new List<Transform>();
        // Collects Bone001, Bone002 and so on in order, stopping at the first missing name, so
        // there are at most ten nodes.
        for (int i = 0; i < 10; i++)
        {
            string objName = "Bone00" + (i + 1);
            Transform obj = Helper.FindChildByName(myTransform, objName);
            if (obj)
            {
                RopeNodeControl rn = obj.gameObject.GetComponent<RopeNodeControl>();
                if (rn == null)
                {
                    rn = obj.gameObject.AddComponent<RopeNodeControl>();
                }
                rn.SetParent(this);

                // Each bone gets its own item typed Rope.
                obj.gameObject.AddComponent<ScenceInteractItem>().InnerData.type = GameCommon.InteractItemType.Rope;
                nodes.Add(obj);
            }
            else
            {
                break;
            }
        }
        // Looked up after the loop, which adds the RopeNodeControl that Bone004 needs; Bone004
        // then serves as the swing axis.
        axisObj = Helper.FindChildByName(myTransform, "Bone004").GetComponent<RopeNodeControl>();
        SetBoxcollider(eRopeState.Curve);
    }

    void Update()
    {
        if (pb == null)
        {
            pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
            playerTransform = pb.transform;
            return;
        }

        // started is never cleared, so the run loop is started only once.
        float dis = Vector3.Distance(myTransform.position, playerTransform.position);
        if (!started &&  dis < disMax)
        {
            started = true;
            CrossAnimation("run", WrapMode.Loop, 1, 0.5f);
        }
    }

    /// <summary>
    /// Curve gives every bone a small trigger box, 0.5 long and offset 0.12 along x, re-enabling
    /// existing boxes and turning off the rope's own collider. Straight disables all bone boxes and
    /// leaves only Bone004's, stretched to 2.76 along x.
    /// </summary>
    private void SetBoxcollider(eRopeState rs)
    {
        if (rs == eRopeState.Curve)
        {
            foreach (Transform obj in nodes)
            {
                if (obj.gameObject.GetComponent<BoxCollider>())
                {
                    obj.collider.enabled = true;
					this.gameObject.collider.enabled=false;
                }
                else
                {
                    BoxCollider bc = obj.gameObject.AddComponent<BoxCollider>();
                    bc.isTrigger = true;
                    bc.center = new Vector3(0.12f, 0f, 0f);
                    bc.size = new Vector3(0.5f, 0.175f, 0.175f);
                }
              
            }
        }
        else
        {
            foreach (Transform obj in nodes)
            {
                obj.collider.enabled = false;
            }
            axisObj.collider.enabled = true;
            axisObj.GetComponent<BoxCollider>().size = new Vector3(2.76f, 0.26f, 0.26f);
        }
    }

    /// <summary>
    /// Does nothing when there is no Animation or the clip is missing; otherwise plays the clip on
    /// layer 2 from the given normalized time.
    /// </summary>
    private void CrossAnimation(string animName, WrapMode mode, float speed = 1, float dalteTime = 0.75f, float time = 0)
    {
        if (anim)
        {
            if (anim.GetClip(animName) == null) return;
            anim[animName].speed = speed;
            anim[animName].wrapMode = mode;
            anim[animName].layer = 2;
            anim[animName].normalizedTime = time;
            anim.CrossFade(animName, dalteTime);
        }
    }

    private float GetAniTime(string animName)
    {
        if (anim)
        {
            if (anim.GetClip(animName) == null) return 0;
            float time = anim[animName].normalizedTime;
            // Convert.ToInt32 rounds to nearest, so this yields a phase offset between -0.5 and
            // 0.5; e.g. 2.7 gives -0.3 and 2.2 gives 0.2.
            return time - Convert.ToInt32(time);
        }
        return 0;
    }
    public void IntoIt(ScenceInteractItem item)
    {
        // Only the first contact acts, since nothing in this class clears swinged.
        if (!swinged)
        {
            swinged = true;
            SetBoxcollider(eRopeState.Straight);
            float lastAniTime = GetAniTime("run");
            // For a node named like Bone005, Substring(4) gives "005", i.e. 5. Higher bones get
            // shorter crossfades: 0.4 up to 4, then 0.27, 0.19, and 0.14 beyond 6. The swing clip
            // starts 0.1 behind the idle phase.
            if (int.Parse(item.name.Substring(4)) <= 4)
            {
                CrossAnimation("run01", WrapMode.Loop, 0.5f, 0.4f, lastAniTime - 0.1f);
            }
            else if (int.Parse(item.name.Substring(4)) == 5)
            {
                CrossAnimation("run01", WrapMode.Loop, 0.5f, 0.27f, lastAniTime - 0.1f);
            }
            else if (int.Parse(item.name.Substring(4)) == 6)
            {
                CrossAnimation("run01", WrapMode.Loop, 0.5f, 0.19f, lastAniTime - 0.1f);
            }
            else
            {
                CrossAnimation("run01", WrapMode.Loop, 0.5f, 0.14f, lastAniTime - 0.1f);
            }
            (pb.GetState((long)StateMachine.StateType.GraspingRope) as P_GraspingRopeState).SetParam(axisObj);
            if (pb.CurrentState != (long)StateMachine.StateType.GraspingRope)
                pb.SetState((long)StateMachine.StateType.GraspingRope);
        }
    }

    public void OuttoIt()
    {
        float lastAniTime = GetAniTime("run01");
        // Returns to the idle loop at full speed, 0.1 ahead of the swing phase.
        CrossAnimation("run", WrapMode.Loop, 1, 0.75f, lastAniTime + 0.1f);
    }

	public void CatoffRope(){
		pb.SetState((long)StateMachine.StateType.Fall);
	}
}
