/*
 * Animates the first blend shape of the child SkinnedMeshRenderer, which is found on the first
 * Begin and cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Art_BlendShapesControl : MonoBehaviour
{
    SkinnedMeshRenderer meshRender;
    public void Begin(int speed = 1)
    {
        if (!meshRender)
        {
            meshRender = GetComponentInChildren<SkinnedMeshRenderer>();
        }
        StartCoroutine("OnBegin", speed);
    }
    IEnumerator OnBegin(int speed)
    {
        // A positive speed counts up from 0 and a negative one counts down from 100. The loop
        // stops once the counter leaves the 0 to 100 range, so speed 5 runs for 21 frames.
        int i = speed > 0 ? 0 : 100;
        while (i >= 0 && i <= 100)
        {
            i += speed;
            meshRender.SetBlendShapeWeight(0, i);
            yield return 0;
        }
    }
}
