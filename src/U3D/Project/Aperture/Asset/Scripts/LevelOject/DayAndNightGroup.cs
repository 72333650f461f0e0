/*
 * Holds a lightmap texture and a list of objects for the inspector; Start is empty, so this
 * component applies nothing by itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayAndNightGroup : MonoBehaviour
{
    const string KEY_SHADER_NAME3 = "LightmappingEffects/Custom_LightmappedBlendDiffuse";
    public Texture2D lightMap2;
    public List<GameObject> mList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
    }
}
