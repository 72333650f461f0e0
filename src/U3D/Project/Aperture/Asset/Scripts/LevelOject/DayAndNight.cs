/*
 * Blends between day (0) and night (1) by writing one value to the skybox's _Blend and to this
 * renderer's _Adjust, using the material instances cached in Start. UpdateDayAndNight sets a
 * direction and starts the transition. LateUpdate then advances time by smoothDeltaTime / 6, so a
 * full change takes about six seconds, and it stops at the end value. ToDayOrNight jumps straight
 * to either end. OnDestroy puts both materials back at day.
 */
using UnityEngine;

public class DayAndNight : MonoBehaviour
{
    const string KEY_SHADER_ATT_BLEND = "_Blend";
    const string KEY_SHADER_ATT_ADJUST = "_Adjust";
    const string KEY_SHADER_NAME = "BlendDiffuse";

    private Material mMaterialSkybox;
    private Material mMaterialOther;
    private bool IsUpdate;
    private bool DayToNight;
    private float time;
    private float mSpeedOffset = 6.0f;

    void Start()
    {
        OnStartSkyBox();
        OnStartOthers();
    }

    void OnDestroy()
    {
        SetDayAndNight(0);
    }

    void OnStartSkyBox()
    {
        Skybox skybox = GetComponent<Skybox>();
        if (skybox != null)
        {
            mMaterialSkybox = skybox.material;
        }
    }

    void OnStartOthers()
    {
        if (gameObject.renderer != null)
        {
            mMaterialOther = gameObject.renderer.material;
        }
    }

    void SetDayAndNight(float value)
    {
        if (mMaterialSkybox != null)
        {
            mMaterialSkybox.SetFloat(KEY_SHADER_ATT_BLEND, value);
        }
        if (mMaterialOther != null)
        {
            mMaterialOther.SetFloat(KEY_SHADER_ATT_ADJUST, value);
        }
    }

    void LateUpdate()
    {
        if (IsUpdate)
        {
            float value = CalculateValue();
            SetDayAndNight(value);
            // Time is not reset when UpdateDayAndNight is called during a transition. At time 0.4
            // going to night the value is 0.4, and a switch to day continues from 1 - 0.4 = 0.6.
            time += Time.smoothDeltaTime / mSpeedOffset;
        }
        else
        {
            time = 0;
        }
    }

    float CalculateValue()
    {
        float value = 0;
        if (DayToNight)
        {
            value = Mathf.Clamp01(time);
            if (value >= 1)
            {
                // Clearing IsUpdate ends the transition, and the final value of 1 or 0 written
                // this frame stays on the materials.
                IsUpdate = false;
                time = 0;
            }
        }
        else
        {
            value = 1 - Mathf.Clamp01(time);
            if (value <= 0)
            {
                IsUpdate = false;
                time = 0;
            }
        }
        return value;
    }

    public void UpdateDayAndNight(bool DayToNight)
    {
        this.DayToNight = DayToNight;
        IsUpdate = true;
    }

    /// <summary>
    /// Reports the last requested direction, not the current blend value, so it is already false
    /// while night is still fading in. ToDayOrNight does not change it.
    /// </summary>
    public bool IsDay()
    {
        return !DayToNight;
    }

    public void ToDayOrNight(bool toDay)
    {
        if (toDay)
        {
            SetDayAndNight(0);
        }
        else
        {
            SetDayAndNight(1);
        }
    }
}
