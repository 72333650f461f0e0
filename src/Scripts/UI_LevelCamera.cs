/*
 * Pans the camera along world z only, within startZ to endZ, in response to EasyTouch events.
 * Touch-down stops any inertia coroutine and nudges the camera toward the drag target. Swipe-end
 * starts a coroutine toward a target computed from the movement since the last touch-down.
 * MoveToCenter and MoveTo(float) cancel that routine and use iTween. CameraStartAnim snaps to a
 * target and then flies in from moveOffset.
 */
using UnityEngine;
using System.Collections;

public class UI_LevelCamera : MonoBehaviour {
    public float startZ;
    public float endZ;
    public GameObject yunEffect;
    public Vector3 moveOffset;

    // 控制镜头，对齐时让观察者看到的奖励更多点
    public float focusOffset = 2.5f;
    /// <summary>
    /// Screen position at the last touch-down, the base for the swipe-end delta.
    /// </summary>
    Vector2 lastPos = Vector2.zero;
    Coroutine moveRoutine;

    /// <summary>
    /// 注册滑动事件
    /// </summary>
    public void Awake() {
        // The events are static, so OnDestroy removes these handlers again.
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }

    void OnDestroy() {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    /// <summary>
    /// 中断惯性滑动效果，立刻开始下一次的滑动
    /// </summary>
    private void On_TouchDown(Gesture gesture) {
        StopAllCoroutines();

        // The step is capped at Time.deltaTime * 100 units, and the factor 2 is weaker than the 5
        // used at swipe end.
        transform.position = Vector3.MoveTowards(transform.position, CalcNewPos(gesture.deltaPosition, 2f), Time.deltaTime * 100f);
        lastPos = gesture.position;
    }

    /// <summary>
    /// 启动惯性效果
    /// </summary>
    private void On_SwipeEnd(Gesture gesture) {
        Vector2 deltaPos = gesture.position - lastPos;
        // The duration passed is the swipe distance in pixels.
        moveRoutine = StartCoroutine(MoveTo(CalcNewPos(deltaPos, 5f), deltaPos.magnitude));
    }

    /// <summary>
    /// 移到指定位置的动画
    /// </summary>
    private IEnumerator MoveTo(Vector3 pos, float time) {
        // Waiting one frame lets a UI_LevelReady panel opened in the same frame stop the glide.
        yield return null;

        // 如果弹出关卡准备界面，相机停住
        if (UIManager.Instance.IsShowing("UI_LevelReady")) {
            yield break;
        }

        float t = 0;
        Vector3 startPos = transform.position;

        // Lerp clamps t at 1, so the camera reaches pos after one second and then stays there
        // until t passes time.
        while (t < time) {
            t += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, pos, t);
            yield return null;
        }
    }

    /// <summary>
    /// 根据滑动返回新的摄像机坐标，手指滑动反方向 
    /// </summary>
    private Vector3 CalcNewPos(Vector3 deltaPos, float factor) {
        Vector3 newPos = transform.position;
        // Swiping right lowers z. For example, deltaPos.x = 100 with factor 5 gives z − 10, then
        // the clamp is applied.
        newPos.z -= deltaPos.x * factor * 0.02f;
        newPos.z = Mathf.Clamp(newPos.z, startZ, endZ);

        return newPos;
    }

    /// <summary>
    /// 镜头对齐，FC时，移动镜头停于人物身后，留出空间给看奖励
    /// </summary>
    /// <param name="t">移动镜头时间，t = 0时没有动画效果</param>
    public void MoveToCenter(Vector3 targetPos, float t = 1) {
        if (moveRoutine != null) StopCoroutine(moveRoutine);

        Vector3 newPos = transform.position;
        // A target at z 10 puts the camera at 12.5 before clamping.
        newPos.z = targetPos.z + focusOffset;
        newPos.z = Mathf.Clamp(newPos.z, startZ, endZ);

        if(t == 0){
            transform.position = newPos;
        }else{
			iTween.MoveTo(gameObject, newPos, t);
        }
    }

    public void MoveTo(float z) {
        if (moveRoutine != null) StopCoroutine(moveRoutine);

        Vector3 newPos = transform.position;
        newPos.z = z;
        newPos.z = Mathf.Clamp(newPos.z, startZ, endZ);

		iTween.MoveTo(gameObject, newPos, 1f);
    }

    /// <summary>
    /// 摄像机开场移动镜头的动画
    /// </summary>
    public IEnumerator CameraStartAnim(Vector3 targetV) {
        // 相机对齐人物
        MoveToCenter(targetV, 0);

        // 移动云雾粒子
        if(yunEffect != null){
            // Detached, the effect stays in place while the camera moves.
            yunEffect.transform.parent = null;
        }

        // The camera is already aligned at this point, so the path runs from the offset position
        // back to the aligned one in 0.5 s.
        Vector3 startPos = transform.position + moveOffset;
        Vector3 endPos = transform.position;

		Hashtable args = new Hashtable();
		args.Add("path", new Vector3[]{startPos,endPos});
		args.Add("time", 0.5f);
		args.Add("easeType", iTween.EaseType.linear);
		args.Add("orienttopath", false);
		args.Add("movetopath", false);
		iTween.MoveTo(gameObject, args);
		
		yield return new WaitForSeconds(0.5f);
		
		Destroy(yunEffect);
    }
	
	
}
