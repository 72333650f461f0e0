/*
 * Moves a character through its CharacterController each frame using a speed, a direction rotated
 * by the yaw in pawnPitch, and a vertical fallSpeed that gravity lowers while the character is
 * airborne. Public calls such as Move, Jump, Float, Freeze and Stop only set these fields, and
 * Update applies them when enablePawnMove is on. Update also reports accumulated position changes
 * to OnMoveDelta, and ShadowDepth adjusts the projector on the shadow child.
 */
using UnityEngine;
using System;

/// <summary>
/// Pawn
/// </summary>
public class Pawn : MonoBehaviour {

	public bool isFreezen;

	public float fallSpeed;	//下落速度

	public float moveSpeed;	//移动速度

	public float pawnPitch;

	/*
	 * 角色控制需要的部件
	 * */
	public CharacterController controller;

	public GameObject shadowObj;

	public bool useGravity = true;

	public float gravity = 9.8f;	//重力系数

	public Vector3 movingDir = Vector3.zero;	//行走的方向向量

	#region 角色偏转
	/// <summary>
	/// PAW偏转相关控制
	/// </summary>
	public bool enablePawnRotation = true;	//是否允许PAWN偏航

	#endregion

	public CollisionFlags moveFlags;	//碰撞标记

	Transform mTrans;

	//偏移向量
	private Vector3 offsetDelta;
	//上一次的坐标
	public Vector3 lastPos = Vector3.zero;	//延迟更新的最终修正值

	//移动向量
	Vector3 moveDelta;

	/// <summary>
	/// 移动回调
	/// </summary>
	public Action<Vector3> OnMoveDelta;

	/// <summary>
	/// 允许角色控制
	/// </summary>
	public bool enablePawnMove;

	public Transform cachedTransform
	{
		get
		{
			if(mTrans == null){
				mTrans 	= transform;
			}
			return mTrans;
		}
	}

	public bool isGrounded{
		get{
			return controller ? controller.isGrounded : false;
		}
	}

	
	void Awake () {

		controller = GetComponent<CharacterController>();

		pawnPitch = transform.eulerAngles.y;

		shadowObj = Helper.FindChildByName(cachedTransform, "_Shadow").gameObject;

        // With a nonzero QALevel the shadow is snapped back to its grounded settings every 0.2 s
        // while the pawn is grounded; otherwise the shadow is hidden.
        if(RuntimeGlobalValue.QALevel != 0)
        {
            InvokeRepeating("OnShadowChange", 0, 0.2f);
        }
        else
        {
            if(shadowObj) shadowObj.SetActive(false);
        }
	}

	public void EnableShadow(bool b)
	{
		if(shadowObj)
			shadowObj.SetActive(b);
	}

	public void ShadowDepth(int step)
	{
		if(!shadowObj)
			return;

		Projector projector = shadowObj.GetComponent<Projector>();
		// Step 1 snaps the shadow to fixed values. Step 2 eases it toward a lower, narrower
		// setting, and step 3 eases it back toward the step 1 values, each by at most 7 units per
		// second. Any other step does nothing.
		switch(step){
		case 1:

			shadowObj.transform.localPosition = new Vector3(
				shadowObj.transform.localPosition.x, 1.873829f, shadowObj.transform.localPosition.z);
			projector.nearClipPlane = 0.1f;
			projector.farClipPlane = 3f;
			projector.fieldOfView = 18f;
			break;
		case 2:

			Vector3 a;
			a = new Vector3(shadowObj.transform.localPosition.x, 
				Mathf.MoveTowards(shadowObj.transform.localPosition.y, 0.2f, Time.deltaTime * 7f ), 
				shadowObj.transform.localPosition.z );
			shadowObj.transform.localPosition = a;
			projector.nearClipPlane = Mathf.MoveTowards(projector.nearClipPlane, 0.01f, Time.deltaTime * 7f );
			projector.farClipPlane = Mathf.MoveTowards(projector.farClipPlane, 2f, Time.deltaTime * 7f );
			projector.fieldOfView = Mathf.MoveTowards(projector.fieldOfView, 15f, Time.deltaTime * 7f );
			break;
		case 3:
			
			Vector3 b;
			b = new Vector3(shadowObj.transform.localPosition.x, 
				Mathf.MoveTowards(shadowObj.transform.localPosition.y, 1.8738f, Time.deltaTime * 7f ), 
				shadowObj.transform.localPosition.z );
			shadowObj.transform.localPosition = b;
			projector.nearClipPlane = Mathf.MoveTowards(projector.nearClipPlane, 0.1f, Time.deltaTime * 7f );
			projector.farClipPlane = Mathf.MoveTowards(projector.farClipPlane, 3f, Time.deltaTime * 7f );
			projector.fieldOfView = Mathf.MoveTowards(projector.fieldOfView, 18f, Time.deltaTime * 7f );
			break;
		default:
			break;
		}
	}

	void OnShadowChange()
	{
		if(isGrounded)
			ShadowDepth(1);
	}

	void Update() 
	{
		if(enablePawnMove && enabled) OnMove();

		// Movement is reported in chunks: smaller changes build up until the pawn is more than 1
		// unit from lastPos. A jump of over 500 units only resyncs lastPos and does not call
		// OnMoveDelta.
		offsetDelta = cachedTransform.position - lastPos;
		if(offsetDelta.magnitude > 500)
		{
			lastPos = cachedTransform.position;
			return;
		}
		else if(offsetDelta.magnitude > 1)
		{
			if(OnMoveDelta != null) OnMoveDelta(offsetDelta);
			lastPos = cachedTransform.position;
		}
	}

	public void Reset()
	{
		useGravity = true;
		
		fallSpeed = 0;

		gravity = 9.8f;

		moveSpeed = 0;

		// Resyncing lastPos here keeps the next Update from reporting the whole move to this
		// position.
		lastPos = transform.position;

		pawnPitch = 0;

		movingDir = Vector3.forward;
		
		enablePawnMove = true;
	}

	public void Freeze()
	{
		fallSpeed = 0f;
		gravity = 0f;
		moveSpeed = 0f;
	}

	public void Stop()
	{
		movingDir = Vector3.zero;
		moveSpeed = 0f;
	}
	
	/// <summary>
	/// 悬浮在X米高度
	/// </summary>
	public void Float()
	{
		fallSpeed = 0;
		gravity = 0;
	}

	public void Fall(float fSpeed = 0)
	{
		fallSpeed = fSpeed;
		gravity = 9.8f;
	}

	float defaultSpeed = 3.5f;

	public float GetDefaultSpeed{
		get{ return defaultSpeed; }
	}

	public float SetDefaultSpeed {
		set{ defaultSpeed = value; }
	}

	public void MoveDefault(float speed = -1){
		// -1 is a sentinel that keeps the stored default speed.
		if(speed != -1) {
			defaultSpeed = speed;
		}
		Move( defaultSpeed );
	}

	public void Move()
	{
		Move(moveSpeed);
	}
	
	public void Move(float speed)
	{
		Move(speed, Vector3.forward);
	}

	public void Move(float speed, Vector3 dir)
	{
		moveSpeed = speed;
		movingDir = dir;
	}

	public void Jump(float jumpSpeed)
	{
		// Example: Jump(4) gives an upward speed of 6 against a gravity of 19.6, so the pawn
		// reaches the top after about 0.31 s.
		fallSpeed = jumpSpeed * 1.5f;
		gravity = 19.6f;
	}

	public void Jump(float s, float g)
	{
		fallSpeed = s;
		gravity = g;
	}

	void OnMove()
	{
		if(controller == null) return;

		// Example: pawnPitch 90, movingDir forward and moveSpeed 5 give (5, fallSpeed, 0). The
		// vector is a per-second velocity, scaled by deltaTime below.
		moveDelta = Quaternion.Euler(0, pawnPitch, 0) * movingDir * moveSpeed;
		moveDelta.y = fallSpeed;

		if (moveDelta != Vector3.zero) {

			// isFreezen is true when the only motion is vertical.
			isFreezen = moveDelta.x == 0 && moveDelta.z == 0;

			moveFlags = controller.Move(moveDelta * Time.deltaTime);
		}

		// fallSpeed drops only while airborne, so after landing it stays at its last value until
		// another call sets it.
		if(!isGrounded && useGravity) {
			fallSpeed -= gravity * Time.deltaTime;
		}
	}
	
	#region 角色偏转
	public void SetRotation(float pitch, bool smooth = false)
	{
		if(!enablePawnRotation) return;

		// Mathf.Repeat wraps the angle into [0, 360), so 370 becomes 10 and -30 becomes 330.
		pawnPitch = Mathf.Repeat(pitch, 360);
		cachedTransform.rotation = Quaternion.Euler(0, pawnPitch, 0);
	}

	public void AddRotation(float pitchAdd)
	{
		SetRotation(pawnPitch + pitchAdd);
	}
	#endregion
}
