/*
 * Moves its GameObject along a path, then removes itself. Point lists go through
 * Helper.ToWorldPoints and are handed to iTween, whose oncomplete calls OnMoveEnd to destroy the
 * component and run _callback. WhiteCatMove instead drives a bezier path prefab and schedules its
 * own cleanup. FlyOff uses these moves to knock a target away and destroy it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathMoveControl : MonoBehaviour {

	GameObject r_target;

	/// <summary>
	/// Knocks a target off and destroys it at the end. Its collider is disabled first so it causes
	/// no further hits.
	/// </summary>
	public static void FlyOff(GameObject target,bool isMonster = false,bool orienttopath = true){
		AudioController.Instance.Play(GameCommon.SoundID.TreadMonster,false,3);
		List<Vector3> p = new List<Vector3>();
		p.Add(Vector3.zero);
		
		if(target.collider)
		{
			target.collider.enabled = false;
		}
		
		if(isMonster)
		{
			// Monsters fly up for r below 0.5, level for 0.5 to 0.9 and down otherwise, over 0.7
			// to 1.0 s while spinning.
			float r = Random.Range(0f,1f);
			if(r < 0.5f)
			{
				p.Add(new Vector3(0,5,10));
			}
			else if(r >= 0.5f && r < 0.9f)
			{
				p.Add(new Vector3(0,0,10));
			}
			else
			{
				p.Add(new Vector3(0,-5,10));
			}
			float extraTime = Random.Range(0f,0.3f);
			PathMoveControl pmc = target.AddComponent<PathMoveControl>();
			pmc.r_target = target;
			pmc.Move(0.7f + extraTime,p,delegate(){
				Destroy(target);
			},orienttopath);
			pmc.InvokeRepeating("OnRotate",0,0.02f);
		}
		else
		{
			p.Add(new Vector3(0.5f,0.3f,0));
			p.Add(new Vector3(0.5f,-1,0));
			
			target.AddComponent<PathMoveControl>().Move(0.8f,p,delegate(){
				Destroy(target);
			},orienttopath);
		}
		
	}
	
	/// <summary>
	/// Spins 10 degrees about local x per call. Only FlyOff's monster branch sets r_target and
	/// schedules this.
	/// </summary>
	void OnRotate()
	{
		if(r_target)
		{
			transform.Rotate(new Vector3(1,0,0),10f,Space.Self);
		}
	}
	
	public static void DeathFly(PlayerBehaviour pb)
	{
		pb.SetState((long)StateMachine.StateType.DeadFall);
	}
	
	public void Move(float time,List<Vector3> points,System.Action callback,bool orienttopath = false)
	{
		points = Helper.ToWorldPoints(transform,points);
		MoveInWorldSpace(time,points,callback,orienttopath);
	}
	
	public void MoveInWorldSpace(float time,List<Vector3> points,System.Action callback,bool orienttopath = false)
	{
		_callback = callback;
		// With fewer than two points no tween starts, so the stored callback never runs.
		if(points.Count<2) return;
		
		Hashtable ht = new Hashtable();
		
		ht.Add("path",points.ToArray());
		ht.Add("time",time);
		
		ht.Add("easeType",iTween.EaseType.linear);
		
		ht.Add("oncomplete","OnMoveEnd");
		ht.Add("orienttopath",orienttopath);
		
		ht.Add("movetopath",false);
				
		iTween.MoveTo(gameObject,ht);
	}
	
	
	
	public void MoveWorldBySpeed(float speed,List<Vector3> points,System.Action callback,bool orienttopath = false)
	{
		_callback = callback;
		if(points.Count<2) return;
		
		Hashtable ht = new Hashtable();
		
		ht.Add("path",points.ToArray());
		// Passing speed instead of time lets the path length set the duration.
		ht.Add("speed",speed);
		
		ht.Add("easeType",iTween.EaseType.linear);
		
		ht.Add("oncomplete","OnMoveEnd");
		ht.Add("orienttopath",orienttopath);
		
		ht.Add("movetopath",false);
				
		iTween.MoveTo(gameObject,ht);
	}
	
	public System.Action _callback;
	
	#region White Cat Move
	public void WhiteCatMove(string key,System.Action callback = null,bool orienttopath = false,Transform startPoint = null)
	{
		
		WhiteCat.PathDriver pd;
		WhiteCat.TweenPathDriver tpd;
		
		// When the lookup returns null, nothing moves.
		WCPair p = DataOwner_WhiteCat.InstanceObj[key];
		
		if(p != null)
		{
			GameObject path = Instantiate(p.path) as GameObject;
			if(startPoint == null)
			{
				path.transform.position = transform.position;
			}
			else
			{
				path.transform.position = startPoint.position;
			}
			
			pd = gameObject.AddComponent<WhiteCat.PathDriver>();
			pd.path = path.GetComponent<WhiteCat.BezierPath>();
			if(orienttopath)
			{
				pd.rotationMode = WhiteCat.RotationMode.SlerpNodes;
			}
			tpd = gameObject.AddComponent<WhiteCat.TweenPathDriver>();
			tpd.interpolator = path.GetComponent<WhiteCat.TweenInterpolator>();
			
			tpd.to = pd.path.pathTotalLength;
			if(callback != null)
			{
				tpd.interpolator.onArriveAtEnding += callback;
			}
			tpd.interpolator.isPlaying = true;
			
			float lifeTime;
			// Clamp paths live exactly as long as their tween. Other wrap modes are cut off after
			// 8 s, when the path, both drivers and this component are destroyed.
			if(tpd.interpolator.wrapMode == WhiteCat.WrapMode.Clamp)
			{
				lifeTime = tpd.interpolator.duration;
			}
			else
			{
				lifeTime = 8f;
			}
			
			Destroy(path,lifeTime);
			Destroy(tpd,lifeTime);
			Destroy(pd,lifeTime);
			Destroy(this,lifeTime);
		}
	}
	#endregion
	
	public void Move(GameCommon.IIParam_Move m,bool orienttopath = false,System.Action callback = null)
	{
		_callback = callback;
		List<Vector3> points = Helper.ToWorldPoints(transform,m.points);
		
		if(points.Count<2) return;
		
		iTween.LoopType lp = iTween.LoopType.none;
		// Loop and Pingpong map to iTween loop types; any other mode plays once.
		if(m.moveMode == GameCommon.IIParam_Move.MoveModel.Loop)
		{
			lp = iTween.LoopType.loop;
		}
		else if(m.moveMode == GameCommon.IIParam_Move.MoveModel.Pingpong)
		{
			lp = iTween.LoopType.pingPong;
		}
		
		Hashtable ht = new Hashtable();
		
		ht.Add("path",points.ToArray());
		ht.Add("time",m.costTime);
		ht.Add("looptype",lp);
		ht.Add("easeType",iTween.EaseType.linear);
		
		ht.Add("oncomplete","OnMoveEnd");
		ht.Add("orienttopath",orienttopath);
		
		ht.Add("movetopath",false);
				
		iTween.MoveTo(gameObject,ht);
	}
	
	void OnMoveEnd()
	{
		// Destroy takes effect at the end of the frame, so the callback still runs.
		Destroy(this);
		if(_callback != null)
		{
			_callback();
		}
	}
	
}
