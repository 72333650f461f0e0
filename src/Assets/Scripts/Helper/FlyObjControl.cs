/*
 * Moves its object to a target transform and follows the target while moving, then runs a callback
 * and removes itself. StartMove stores the callback and starts OnStartMove, which waits the delay
 * and then records start and end. LateUpdate does nothing until that coroutine has set playerObj
 * and flyTtansform. Progress grows by deltaTime / costTime each frame, 0.5 seconds by default.
 * FlyCoinMove first runs a two-point path through PathMoveControl and starts the fly when that
 * path ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyObjControl : MonoBehaviour {

    public float offset = 0.3f;

    Transform playerObj;
    float percent;
    bool isStart;

    Transform flyTtansform;
    Vector3 start = Vector3.zero;
    Vector3 end = Vector3.zero;
    float costTime = 0.5f;

    System.Action _callback;

    /// <summary>
    /// This overload leaves costTime as it is, 0.5 unless set earlier.
    /// </summary>
    public void StartMove(Transform target, float delay = 0, System.Action callback = null)
    {
        _callback = callback;

        StartCoroutine(OnStartMove(target, delay));
    }

    /// <summary>
    /// A costTime of 0 makes the step infinite, which Clamp01 turns into 1, so the object arrives
    /// on the first frame.
    /// </summary>
    public void StartMove(Transform target, float delay = 0,float costTime = 0, System.Action callback = null)
    {
        this.costTime = costTime;

        _callback = callback;

        StartCoroutine(OnStartMove(target, delay));
    }

    public void FlyCoinMove(Transform target, float delay)
    {
        PathMoveControl pmc = gameObject.AddComponent<PathMoveControl>();

        List<Vector3> points = new List<Vector3>();
        points.Add(gameObject.transform.position + new Vector3(2, 0.5f, 1.5f));
        points.Add(gameObject.transform.position + new Vector3(0, 2.2f, 8));
        pmc.MoveInWorldSpace(1, points, () => { StartCoroutine(OnStartMove(target, delay)); }, false);
    }

    System.Collections.IEnumerator OnStartMove(Transform target, float delay)
    {
        yield return new WaitForSeconds(delay);

        percent = 0;

        playerObj = target;

        flyTtansform = transform;

        start = transform.position;
        try
        {
            end = playerObj.position + Vector3.up * offset;
        }
        catch (System.Exception)
        {
            Destroy(gameObject);
        }
    }

    void LateUpdate()
    {
        if (!playerObj || !flyTtansform) return;

        // The end is re-aimed only when the target has moved more than 0.1 units. start stays
        // fixed, so the curve bends toward the new end.
        if ((end - playerObj.position).sqrMagnitude > 0.01f)
        {
            end = playerObj.position + Vector3.up * offset;
        }

        percent += Time.deltaTime / costTime;
        percent = Mathf.Clamp01(percent);
        // Vector3.Slerp blends direction and length of the two positions, so the path is an arc
        // rather than a straight line.
        flyTtansform.position = Vector3.Slerp(start, end, percent);

        if (percent >= 1)
        {
            if (_callback != null) _callback();
            if (_ncallback != null) _ncallback(this.param);
            Destroy(this);
        }
    }

    System.Action<int> _ncallback;
    private int param;
}
