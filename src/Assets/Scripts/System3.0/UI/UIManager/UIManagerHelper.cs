/*
 * Lifts a UI widget tree or a 3D object above a mask and later puts it back. Each lift goes
 * through BeginRecord. BeginRecord first restores any earlier lift of the same object, then saves
 * the layer of every object in the hierarchy into _records. The 2D and 3D paths add the widget
 * depths or material render queues they change to that record before raising them.
 * RecoverDisplayOrder and RecoverDisplayOrder_All take records out of _records and write the saved
 * values back through Recover.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面显示顺序的辅助工具（新手引导等需要把某个控件/模型提到遮罩之上）
/// 
/// 被提起的物体移到 2DUI 顶层（GlobalEnumDefine.LayerIdFor2DUI_Top），
/// 再按 order 提高显示次序：2D 控件提高 depth，3D 物体提高材质的渲染队列
/// Recover 时恢复原来的层和次序
/// </summary>
public static class UIManagerHelper
{
    //每一级提高的次序
    private const int DepthStep = 100;
    private const int RenderQueueStep = 100;

    /// <summary>
    /// Original values saved for one lifted object, each paired with the thing it belongs to so
    /// Recover can write it back.
    /// </summary>
    private class DisplayOrderRecord
    {
        public List<KeyValuePair<GameObject, int>> layers = new List<KeyValuePair<GameObject, int>>();
        public List<KeyValuePair<UIWidget, int>> depths = new List<KeyValuePair<UIWidget, int>>();
        public List<KeyValuePair<Material, int>> renderQueues = new List<KeyValuePair<Material, int>>();
    }

    /// <summary>
    /// Keyed by the object passed in to be lifted, and holds at most one record per object, because
    /// BeginRecord restores and replaces an earlier one.
    /// </summary>
    private static Dictionary<GameObject, DisplayOrderRecord> _records = new Dictionary<GameObject, DisplayOrderRecord>();

    /// <summary>
    /// 把2D控件提到最上层显示
    /// </summary>
    public static void ChangeDisplayOrder_2D(GameObject go, int order)
    {
        DisplayOrderRecord record = BeginRecord(go);
        if (record == null)
            return;

        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            // The depth is saved before it is raised; with order 2 a widget at depth 5 ends at 205
            // and goes back to 5 on recovery.
            record.depths.Add(new KeyValuePair<UIWidget, int>(widget, widget.depth));
            widget.depth += order * DepthStep;
        }
        UIManager.SetLayerRecursively(go, GlobalEnumDefine.LayerIdFor2DUI_Top);
    }

    /// <summary>
    /// 把3D物体（模型、特效）提到最上层显示
    /// </summary>
    public static void ChangeDisplayOrder_3D(GameObject go, int order)
    {
        DisplayOrderRecord record = BeginRecord(go);
        if (record == null)
            return;

        foreach (Renderer ren in go.GetComponentsInChildren<Renderer>(true))
        {
            // The material object read here is the one stored in the record, so Recover writes the
            // queue back to that same object.
            Material mat = ren.material;
            if (mat == null)
                continue;
            record.renderQueues.Add(new KeyValuePair<Material, int>(mat, mat.renderQueue));
            // With order 1 a render queue of 3000 becomes 3100.
            mat.renderQueue += order * RenderQueueStep;
        }
        UIManager.SetLayerRecursively(go, GlobalEnumDefine.LayerIdFor2DUI_Top);
    }

    /// <summary>
    /// 恢复一个物体的显示顺序
    /// </summary>
    public static void RecoverDisplayOrder(GameObject go)
    {
        if (go == null)
            return;
        DisplayOrderRecord record;
        if (_records.TryGetValue(go, out record))
        {
            _records.Remove(go);
            Recover(record);
        }
    }

    /// <summary>
    /// 恢复所有被改变过的显示顺序
    /// </summary>
    public static void RecoverDisplayOrder_All()
    {
        // The records are copied out before Clear so the dictionary is already empty when the
        // restores run.
        List<DisplayOrderRecord> records = new List<DisplayOrderRecord>(_records.Values);
        _records.Clear();
        foreach (DisplayOrderRecord record in records)
        {
            Recover(record);
        }
    }

    //记录物体原来的层，已经提起过的先恢复再重新提
    private static DisplayOrderRecord BeginRecord(GameObject go)
    {
        if (go == null)
            return null;
        // Restores a previous lift first, so the values recorded next are the originals rather
        // than already raised ones, and repeated lifts do not add up.
        RecoverDisplayOrder(go);

        DisplayOrderRecord record = new DisplayOrderRecord();
        // Includes the root and inactive children, so the layers of inactive parts of the
        // hierarchy are restored too.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            record.layers.Add(new KeyValuePair<GameObject, int>(t.gameObject, t.gameObject.layer));
        }
        _records[go] = record;
        return record;
    }

    private static void Recover(DisplayOrderRecord record)
    {
        foreach (KeyValuePair<GameObject, int> pair in record.layers)
        {
            // Objects destroyed since the lift compare equal to null in Unity and are skipped.
            if (pair.Key != null)
                pair.Key.layer = pair.Value;
        }
        foreach (KeyValuePair<UIWidget, int> pair in record.depths)
        {
            if (pair.Key != null)
                pair.Key.depth = pair.Value;
        }
        foreach (KeyValuePair<Material, int> pair in record.renderQueues)
        {
            if (pair.Key != null)
                pair.Key.renderQueue = pair.Value;
        }
    }
}
