/*
 * Rebuilds CutScenes from the direct children that carry a Cutscene component, in child order,
 * each time the component is enabled in the editor outside play mode. In play mode the serialized
 * list is kept unchanged. Grandchildren are never included.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CutSceneList : MonoBehaviour
{
    public bool IsAniamation;
    public List<Cutscene> CutScenes;
    void OnEnable()
    {
        if (!Application.isPlaying)
        {
            CutScenes = new List<Cutscene>();
            CutScenes.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                Cutscene cut = transform.GetChild(i).GetComponent<Cutscene>();
                if (cut)
                {
                    CutScenes.Add(cut);
                }
            }
        }
    }   
}
