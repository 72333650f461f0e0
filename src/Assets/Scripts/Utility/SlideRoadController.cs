/*
 * Handles sliding down a slide road on the player. While grounded and not jumping it sets the
 * SlideRoad state, adds a dust effect and raycasts down against layer mask 1. It speeds the player
 * up by Addspeed, capped at SlideRoadSpeed, whenever the ground dropped since the last frame, and
 * eases y toward the ground. SetControl starts SpeedControl, which brakes back to the speed
 * captured at Start and then removes the effect and this component. OnDestroy returns a grounded
 * player to Run.
 */
using UnityEngine;
using System.Collections;
using GameCommon;

public class SlideRoadController : MonoBehaviour
{
    PlayerBehaviour pb;
    public static int SlideRoadSpeed = 6;
    float InitialSpeed;
    public float Addspeed = 0.3f;
    public float Delspeed = 1f;
    float InitialGravity;
    public float gravits = 100f;
    bool IsSliding = true;
    Vector3 SlideRoadPos;
    RaycastHit hit;
    Vector3 positions;
    Vector3 Pos;
    Vector3 Origin;
    float posy;
    GameObject yanchen;
    void Awake()
    {
        // Start repeats this lookup and also captures InitialSpeed, the target that SpeedControl
        // brakes back to.
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
    }
    // Use this for initialization
    void Start()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
            InitialSpeed = pb.PawnContorl.moveSpeed;
        }
    }
    void Update()
    {
        
        // Landing resets JumpingFlag; being airborne drops the dust effect.
        if (pb.PawnContorl.isGrounded)
        {
            pb.JumpingFlag = 0;
        }
        else
        {
            if (yanchen != null)
            {
                EffectAssetManager.Instance.DestroyEffect(yanchen);
            }
        }
        if (pb.JumpingFlag == 0)
        {
            if (pb.PawnContorl.isGrounded)
            {
                if (IsSliding)
                {
                    pb.SetState((long)StateMachine.StateType.SlideRoad);
                    if (yanchen == null)
                    {
                        EffectAssetManager.Instance.CreateEffect("huachan_yanchen_all", pb.transform, delegate (GameObject o)
                        {
                            yanchen = o;
                        });
                    }
                }
                Pos = pb.transform.position;
                Origin = new Vector3(Pos.x, Pos.y, Pos.z);
                if (Physics.Raycast(Origin, Vector3.down, out hit, 100f, 1))
                {
                    // positions holds the previous frame's hit point. Example: speed 5.9 on
                    // falling ground becomes 6.2 this frame and is clamped to 6 on the next
                    // falling frame.
                    if (positions.y - hit.point.y > 0)
                    {
                        if(pb.PawnContorl.moveSpeed >= SlideRoadSpeed)
                        {
                            pb.PawnContorl.moveSpeed = SlideRoadSpeed;
                        }
                        else
                        {
                            pb.PawnContorl.moveSpeed += Addspeed;
                        }
                    }
                    positions = hit.point;
                    // y moves at most Time.deltaTime units per frame toward the ground, about
                    // 0.016 at 60 fps.
                    posy = Mathf.MoveTowards(Pos.y, hit.point.y, Time.deltaTime);
                    Pos.Set(Pos.x, posy, Pos.z);
                    pb.transform.localPosition = Pos;
                }
            }
        }
    }

    void OnDestroy()
    {
        if (pb.PawnContorl.isGrounded)
        {
            pb.SetState((long)StateMachine.StateType.Run);
        }
    }
    /// <summary>
    /// Braking loop. Clearing IsSliding stops Update from re-entering SlideRoad. Example with speed
    /// 6 and InitialSpeed 4: grounded frames go 6 to 5 to 4, then 4 &lt;= 4 resets the speed and
    /// ends the loop. Airborne frames just wait.
    /// </summary>
    IEnumerator SpeedControl()
    {
        while (true)
        {
            if (pb.PawnContorl.isGrounded)
            {
                
                if (pb.PawnContorl.moveSpeed <= InitialSpeed)
                {
                    pb.PawnContorl.moveSpeed = InitialSpeed;
                    if (yanchen != null)
                    {
                        EffectAssetManager.Instance.DestroyEffect(yanchen);
                    }
                    // Destroy takes effect at the end of the frame, and break ends the coroutine.
                    Destroy(this);
                    break;
                }
                else
                {
                    IsSliding = false;
                    pb.PawnContorl.moveSpeed -= 1;
                    yield return null;
                }
                
            }
            else
            {
                IsSliding = false;
                yield return null;
            }
        }
    }
    void OnDrawGizmos()
    {

        Gizmos.color = Color.red;
        // Draws a unit-length downward ray from 20 units above the player.
        Gizmos.DrawRay(new Vector3(pb.transform.position.x, pb.transform.position.y + 20, pb.transform.position.z), -Vector3.up);
    }
    public void SetControl()
    {
        StartCoroutine("SpeedControl");
        if(pb.PawnContorl.isGrounded == false)
		{
            // If the player is airborne when braking starts, "bounce_2" plays on loop.
            pb.gameObject.GetComponent<PlayerAnimationController>().PlayAnimation("bounce_2", WrapMode.Loop, 0);
        }
    }
}
