/*
 * Fades a float shader property named alphaKey on every child renderer's material from `from` to
 * `to` over `time` seconds. Begin starts the fade, and autoStart starts it in Start. Revert swaps
 * the two ends first, so each call reverses the previous direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Art_AlphaControl : MonoBehaviour
{
    public bool autoStart=false;
    public float from = 0.15f;
    public float to = 0.6f;
    public float time = 1.0f;
    public string alphaKey = string.Empty;
    List<Material> mats = new List<Material>();
    // Use this for initialization
    void Start()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // Renderer.material gives each renderer its own material instance, so the fade does
            // not change the shared asset.
            mats.Add(renderers[i].material);
        }
        if (autoStart)
        {
            StartCoroutine("OnAlpha");
        }
    }

    IEnumerator OnAlpha()
    {
        float percent = 0.0f;
        while (percent < 1.0f)
        {
            // With time 1 at 60 frames per second, percent rises by about 0.017 a frame, so the
            // value moves from 0.15 to 0.6 in about 60 frames. Clamp01 keeps the final frame from
            // overshooting `to`.
            percent += Time.deltaTime / time;
            mats.ForEach(m => { m.SetFloat(alphaKey, Mathf.Lerp(from, to, Mathf.Clamp01(percent))); });
            yield return 0;
        }
    }

    public void Begin()
    {
        
        StartCoroutine("OnAlpha");
    }

    public void Revert()
    {
        float temp = from;
        from = to;
        to = temp;
        StartCoroutine("OnAlpha");

    }
}
