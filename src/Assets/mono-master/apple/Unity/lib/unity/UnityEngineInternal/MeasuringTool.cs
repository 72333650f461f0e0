/*
 * Computes sample points of jump arcs as positions relative to the jump start and draws them as
 * gizmo lines. Each SampleJump_ wrapper picks fixed speeds and gravities, or the inspector values
 * when editorMode is on, and passes them to one of the SampleJump overloads. OnDrawGizmos chains
 * the first three arcs by adding each earlier arc's position at its hand-off time. The component
 * survives scene loads and is reached through InstanceObj.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeasuringTool : MonoBehaviour
{
    public float g_up = 19.6f;
    public float g_down = 19.6f;
    public int pointCount = 25;
    public float jump2st = 0.5f;
    public float jump3st = 0.5f;
    public float speedZ = 3.0f;
    public float speed_up = 4.5f;
    //编辑器换算
    public float timeZ = 0;
    public float upTime = 0;
    public float downTime = 0;
    public float topPoint = 0;
    public bool editorMode = false;
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Forward distance grows linearly with t. Height follows g1 while the vertical speed vy - g1*t
    /// is still non-negative, and g2 after the peak. Example with vy=8, g1=27, g2=19, t=0.4: the
    /// peak comes at 8/27≈0.296 s with height 64/54≈1.185, so y≈1.185-0.5*19*0.104²≈1.082.
    /// </summary>
    public Vector3 SampleJump(float vz, float vy, float t, float g1, float g2)
    {
        Vector3 v3 = new Vector3();
        v3.z = vz * t;
        float vy_1 = vy - g1 * t;
        float ut = vy / g1;
        float top = Mathf.Pow(vy, 2) / (2 * g1);

        if (vy_1 >= 0)
        {
            v3.y = vy * t - 0.5f * g1 * Mathf.Pow(t, 2);
        }
        else
        {
            v3.y = top - 0.5f * g2 * Mathf.Pow(t - ut, 2);
        }
        return v3;
    }
    /// <summary>
    /// 新的跳跃，2st 空it形跳台专用跳跃
    /// </summary>
    public Vector3 SampleJump(float vz, float vy, float t, float g1, float g2,float t2)
    {
        // Adds a hold of t2 seconds at the peak before the descent, and every call also stores
        // upTime, downTime and topPoint on the component. With vy=4.5, g1=g2=19.6 and t2=0, the
        // rise and fall times both come out near 0.23 and the height near 0.52.
        Vector3 v3 = new Vector3();
        v3.z = vz * t;
        float vy_1 = vy - g1 * t;
        float ut = vy / g1;
        float top = Mathf.Pow(vy, 2) / (2 * g1);

        if (t < ut)
        {
            v3.y = vy * t - 0.5f * g1 * Mathf.Pow(t, 2);
        }
        else if (t >= ut && t < ut + t2)
        {
            v3.y = top;
        }
        else
        {
            v3.y = top - 0.5f * g2 * Mathf.Pow(t - ut - t2, 2);
        }
        upTime = ut;
        downTime = Mathf.Sqrt((2 * top / g2)) + t2;
        topPoint = top;
        return v3;
    }



    public Vector3 SampleJump_1(float t)//up
    {
        if (editorMode == true)
        {
            return SampleJump(speedZ, speed_up, t, g_up, g_down,this.timeZ);
        }
        else
        {
              return SampleJump(speedZ, 8, t, 27, 19);
        }
      
    }
    public Vector3 SampleJump_2(float t)//down
    {
        if (editorMode == true)
        {
            return SampleJump(speedZ, 8f, t, 27f, 19f);
        }
        else
        {
               return SampleJump(speedZ, 5.34f, t, 19f, 19f);
        }
     
    }
    public Vector3 SampleJump_3(float t)//down
    {
        if (editorMode == true)
        {
            return SampleJump(speedZ, 5.34f, t, 19f, 19f);
        }
        else
        {
            return SampleJump(speedZ, 5.34f, t, 19f, 19f);
        }
       
    }
    public Vector3 SampleJump_Monster(float t)
    {
        if (editorMode == true)
        {
            return Vector3.zero;
        }
        else
        {
            return SampleJump(speedZ, 6.5f, t, 27f, 19f);
        }
    }
    

    void OnDrawGizmos()
    {
        //player 1stp
        List<Vector3> list = new List<Vector3>();
        Gizmos.matrix = transform.localToWorldMatrix;
        // 25 samples at 0.02 s steps cover t from 0 to 0.48.
        for (int i = 0; i < pointCount; i++)
        {
            list.Add(SampleJump_1(i * 0.02f));
        }
        iTween.DrawLine(list.ToArray(), Color.black);
        list.Clear();

        //player 2stp
        Vector3 lastPos = SampleJump_1(jump2st);
        // The second arc starts where the first one is at time jump2st.
        for (int i = 0; i < pointCount; i++)
        {
            list.Add(SampleJump_2(i * 0.02f) + lastPos);
        }
        iTween.DrawLine(list.ToArray(), Color.grey);
        list.Clear();

        //player 3stp
        Vector3 lastPos_1 = SampleJump_2(jump3st);
        // The third arc is offset by both the first arc's point at jump2st and the second arc's
        // point at jump3st, which chains the three jumps.
        for (int i = 0; i < pointCount; i++)
        {
            list.Add(SampleJump_3(i * 0.02f) + lastPos + lastPos_1);
        }
        iTween.DrawLine(list.ToArray(), Color.white);
        list.Clear();

        //monster
        for (int i = 0; i < pointCount; i++)
        {
            list.Add(SampleJump_Monster(i * 0.02f));
        }
        iTween.DrawLine(list.ToArray(), Color.red);
    }
    public static MeasuringTool InstanceObj
    {
        get
        {
            // Looks up the named scene object first. Only when it is absent is the prefab loaded
            // from Resources and renamed, so later lookups find it. The component is fetched again
            // on every access.
            var obj = GameObject.Find("MeasuringTool_ForPath");
            if (obj == null)
            {
                obj = Instantiate(Resources.Load<GameObject>("MeasuringTool")) as GameObject;
                obj.name = "MeasuringTool_ForPath";
            }
            _instanceObj = obj.GetComponent<MeasuringTool>();
            return _instanceObj;
        }
    }
    private static MeasuringTool _instanceObj;
}
