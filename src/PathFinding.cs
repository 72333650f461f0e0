/*
 * Walks a Pawn along a NavMesh path. PathFind computes the path's corner points into a queue and
 * sets pathfinding, Update steers toward the head of the queue each frame, and the Pawn is stopped
 * when the last point is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathFinding : MonoBehaviour 
{
    public bool	pathfinding;
    private Pawn pawnContorl;
    public Queue<Vector3> points = new Queue<Vector3>();
    void Start () 
	{
        pawnContorl = GetComponent<Pawn>();
	}

	void Update () 
	{
        if(pathfinding)
        {
            MoveTo(points.Peek());
        }
	}

    void MoveTo(Vector3 pathPoint)
    {
        float distance = (pathPoint - transform.position).magnitude;
        // A point counts as reached when it is closer than one frame of travel; with moveSpeed 5
        // at 0.02 s per frame that is 0.1 units. A reached point is dropped and the next one is
        // checked in the same frame, so the first corner, at the start position, is skipped at
        // once.
        if(distance < pawnContorl.moveSpeed * Time.deltaTime)
        {
            points.Dequeue();
            if (points.Count > 0)
            {
                MoveTo(points.Peek());
            }
            else
            {
                pathfinding = false;
                pawnContorl.Stop();
            }
            return;
        }
        Vector3 moveDir = (pathPoint - transform.position).normalized;
        pawnContorl.SetRotation(Quaternion.LookRotation(moveDir).eulerAngles.y, true);
        pawnContorl.Move();
    }
    /// <summary>
    /// 继续寻找最后一个点的路
    /// </summary>
    public void ResumePath()
    {
        if (points != null && points.Count > 0)
        {
            // The tail of the queue is the final destination, so the path is recomputed from the
            // current position to that point.
            PathFind(points.ToArray()[points.Count - 1]);
        }
    }

    public void PathFind(Vector3 pos)
    {
        points.Clear();
        NavMeshPath path = new NavMeshPath();
        // Area mask 1 limits the search to NavMesh area 0.
        bool navmesh= NavMesh.CalculatePath(transform.position, pos, 1, path);
        points= new Queue<Vector3>(path.corners);
        
        if (navmesh && points.Count>0)
        {
            pathfinding = true;
        }
        else
        {
            Debuger.Log("PathFind ERROR!");
            pathfinding = false;
        }
    }

    public void CancelPathFind(bool clearData = true)
    {
        // Passing false keeps the queued points so ResumePath can continue later.
        pathfinding = false;
        if (clearData)
        {
            points.Clear();
        }
    }

}
