/*
 * Fades child materials of two kinds over `time` seconds. Materials with _BlendAmount get that
 * float moved from 0.15 to 0.6. Others with _TintColor get only the color's alpha moved from 0.3
 * to 1, and RGB stays unchanged. Materials with neither property are skipped. Begin, or autoStart
 * in Start, runs the fade forward only. Disabling the object puts every material back at its
 * starting value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Art_AlphaControl_ForAsia : MonoBehaviour
{
    public bool autoStart = false;
    string alphaKey_1 = "_BlendAmount";
    string alphaKey_2 = "_TintColor";
    List<Material> mats = new List<Material>();

    /// <summary>
    /// The fade ranges are private and fixed, so the inspector can change only the duration and
    /// autoStart.
    /// </summary>
    float from_1 = 0.15f;
    float to_1 = 0.6f;

    float from_2 = 0.3f;
    float to_2 = 1f;

    public float time = 1.0f;
    Color tmpColor;
    // Use this for initialization
    void Start()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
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
            // At percent 0.5 the blend amount is 0.375 and the tint alpha is 0.65.
            percent += Time.deltaTime / time;
            mats.ForEach(m =>
            {
                //如果存在_BlendAmount则为flatUnlit/Texture_BB.第一种类型,否则为 Mobile/unlit_alpha.第二种类型
                if (m.HasProperty(alphaKey_1))
                {
                    // _BlendAmount is checked first, so a material that has both properties only
                    // gets the float changed.
                    m.SetFloat(alphaKey_1, Mathf.Lerp(from_1, to_1, Mathf.Clamp01(percent)));
                }
                else if (m.HasProperty(alphaKey_2))
                {
                    // Color is a struct, so it must be read, changed and written back for the
                    // alpha change to take effect.
                    tmpColor = m.GetColor(alphaKey_2);
                    tmpColor.a = Mathf.Lerp(from_2, to_2, Mathf.Clamp01(percent));
                    m.SetColor(alphaKey_2, tmpColor);
                }
            });
            yield return 0;
        }
    }

    public void Begin()
    {

        StartCoroutine("OnAlpha");
    }

    /// <summary>
    /// Sets the start values again for the next Begin. The fade coroutine stops with the disabled
    /// object, so it cannot overwrite these values later.
    /// </summary>
    void RevertValue()
    {
        mats.ForEach(m =>
            {
                //如果存在_BlendAmount则为flatUnlit/Texture_BB.第一种类型,否则为 Mobile/unlit_alpha.第二种类型
                if (m.HasProperty(alphaKey_1))
                {
                    m.SetFloat(alphaKey_1, from_1);
                }
                else if (m.HasProperty(alphaKey_2))
                {
                    tmpColor = m.GetColor(alphaKey_2);
                    tmpColor.a = from_2;
                    m.SetColor(alphaKey_2, tmpColor);
                }
            });
    }

    void OnDisable()
    {
        RevertValue();
    }
}
