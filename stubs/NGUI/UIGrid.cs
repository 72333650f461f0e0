// Stand-in for NGUI's UIGrid: lays its children out in rows or columns of fixed cell size.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    // Layout settings (set in the inspector in the game).
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public bool hideInactive = true;

    /// <summary>Set to lay the children out on the next update.</summary>
    public bool repositionNow = false;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>The children that take part in the layout, in hierarchy order.</summary>
    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    /// <summary>The index-th laid-out child, or null.</summary>
    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    /// <summary>Places each child at its cell: along x (Horizontal) or down y (Vertical), wrapping after maxPerLine.</summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; i++)
        {
            Transform child = list[i];
            float z = child.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
                child.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, z);
            else
                child.localPosition = new Vector3(cellWidth * y, 0f - cellHeight * x, z);

            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}
