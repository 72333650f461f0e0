/*
 * Runs a one-shot change to night. Start switches every DayAndNight object to its night setting,
 * makes the follow camera background white and enables linear fog from 50 to 350. Over three
 * seconds it then lerps every toon water's colours and the fog colour toward darker blues. It
 * waits the configured duration plus three more seconds and removes itself. Reset separately
 * restores the lightmaps, the water colours and the fog colour to the stored day values.
 */
using UnityEngine;
using System.Collections;

public class DayAndNightControl : MonoBehaviour {

    SceneRoot _root;

    //水
    Color32 oldWaterColor = new Color32(24, 163, 197, 255);
    Color32 oldWaveColor = new Color32(212, 246, 255, 255);
    //雾
    Color32 oldfogColor = new Color32(141, 203, 223, 255);

    float _durtion = 8;

    /// <summary>
    /// The duration only applies if Begin is called before Start runs, for example right after
    /// AddComponent; otherwise it stays 8.
    /// </summary>
    public void Begin(SceneRoot root = null, float durtion = 3)
    {
        _root = root;
        _durtion = durtion;
    }

    IEnumerator Start()
    {
        DayAndNight[] lightmaps = FindObjectsOfType<DayAndNight>();        
        foreach (var lightmap in lightmaps)
        {
            lightmap.UpdateDayAndNight(true);
        }
        //亮度变化参数
        float percent = 0;
        float costTime = 3f;

        // The water list is gathered once, so water created during the transition is not tinted.
        UltimateToonWater[] waters = FindObjectsOfType<UltimateToonWater>();

        if (RuntimeGlobalValue.FollowCamera)
        {
            RuntimeGlobalValue.FollowCamera.camera.backgroundColor = Color.white;
        }

        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogDensity = 0.01f;
        RenderSettings.fogStartDistance = 50;
        RenderSettings.fogEndDistance = 350;

        // At 60 fps each frame adds about 0.0056, so the fade takes about 180 frames. The last
        // applied percent is just under 1.
        while (percent < 1)
        {
            foreach (UltimateToonWater water in waters)
            {
                water.waterColor = Color32.Lerp(oldWaterColor, new Color32(18, 36, 156, 255), percent);
                water.waveColor = Color32.Lerp(oldWaveColor, new Color32(107, 129, 208, 255), percent);
                water.UpdateColor();
            }

            RenderSettings.fogColor = Color32.Lerp(oldfogColor, new Color32(22, 29, 101, 255), percent);
            percent += Time.deltaTime / costTime;
            yield return null;
        }
        // Total hold after the fade is the configured duration plus three seconds.
        yield return new WaitForSeconds(_durtion);
        yield return new WaitForSeconds(3);

        Destroy(this);
	}

    public void Reset()
    {
        DayAndNight[] lightmaps = FindObjectsOfType<DayAndNight>();
        foreach (var lightmap in lightmaps)
        {
            lightmap.UpdateDayAndNight(false);
        }
        UltimateToonWater[] waters = FindObjectsOfType<UltimateToonWater>();
        foreach (UltimateToonWater water in waters)
        {
            water.waterColor = oldWaterColor;
            water.waveColor = oldWaveColor;
            water.UpdateColor();
        }

        RenderSettings.fogColor = oldfogColor;
    }

    void OnDestroy()
    {
    }
}
