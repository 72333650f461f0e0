/*
 * Keeps every renderer under this object drawn one queue step above its NGUI panel's starting
 * render queue, checking again each frame in LateUpdate.
 */
using UnityEngine;

/// <summary>
/// 界面上的粒子特效：渲染队列跟随所在UIPanel，使粒子显示在界面控件之上。
/// panel未指定时取父节点上的UIPanel。
/// </summary>
public class Art_ParticleRenderQ : MonoBehaviour
{
    public UIPanel panel;

    //高于面板起始渲染队列的偏移
    const int QueueOffset = 1;

    /// <summary>
    /// Holds the queue last written to the materials; it is compared each frame so the materials
    /// are rewritten only when the panel's starting queue changes.
    /// </summary>
    private int lastQueue = -1;

    void Start()
    {
        if (panel == null)
        {
            panel = NGUITools.FindInParents<UIPanel>(gameObject);
        }
        UpdateRenderQueue();
    }

    void LateUpdate()
    {
        UpdateRenderQueue();
    }

    void UpdateRenderQueue()
    {
        if (panel == null)
        {
            return;
        }
        int queue = panel.startingRenderQueue + QueueOffset;
        if (queue == lastQueue)
        {
            return;
        }
        lastQueue = queue;
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.material.renderQueue = queue;
        }
    }
}
