/*
 * Holds per-scene settings: length, end mark, weather type and background music, plus a way to
 * move the scene temporarily and back. WeatherControl pushes its fog and skybox fields into
 * RenderSettings at Start and can copy the current settings back. CopyTool only stores a similar
 * set of values plus a transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneRoot : MonoBehaviour
{
    public const string ConfigPrefix = "lm_";
    public const float MarkWidth = 15f;

    public float length;
    public Transform _endMark;
    public object data;
    public int type;

    //天气切换
    public enum WeatherType
    {
        Day,
        Night,
        DayToNight
    }
    public WeatherType wType;

    /// <summary>
    /// 场景背景音乐
    /// </summary>
    public List<AudioClip> audioClips = new List<AudioClip>();
    public void PlayBGAudio()
    {
        if (audioClips.Count > 0)
        {
            // Picks one clip uniformly at random. With no clips, nothing plays.
            int idx = new System.Random().Next(audioClips.Count);
            AudioController.Instance.PlayBackground(audioClips[idx]);
        }
    }
    [HideInInspector]
    public string resName = string.Empty;

    void Awake()
    {
        //统一视角范围
        AssetBufferBase.OnFitDevice(gameObject);   
    }

    Vector3 lastPos;
    public void SetBGPosition(Vector3 pos)
    {
        // Saves the current position first, so RevertBGPosition can return to it.
        this.lastPos = transform.position;
        transform.position = pos;
    }
    public void RevertBGPosition()
    {
        // Because this reuses SetBGPosition, the position being left becomes the saved one, so a
        // second revert swaps back again.
        SetBGPosition(lastPos);
    }
}
public class WeatherControl : MonoBehaviour
{
    public Material skybox;
    public bool fog = true;
    public Color fogColor = new Color32(141, 203, 223, 255);
    public FogMode fogMode = FogMode.Linear;
    public float fogDensity = 0.01f;
    public float fogStartDistance = 10;
    public float fogEndDistance = 200;

    void Start()
    {
        // Applies every field to the global render settings when the component starts.
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogStartDistance = fogStartDistance;
        RenderSettings.fogEndDistance = fogEndDistance;
        RenderSettings.skybox = skybox;
    }
    public void ReadRenderSetting()
    {
        // Copies the current global render settings into the fields, the inverse of Start.
        fog = RenderSettings.fog;
        fogColor = RenderSettings.fogColor;
        fogMode = RenderSettings.fogMode;
        fogDensity = RenderSettings.fogDensity;
        fogStartDistance = RenderSettings.fogStartDistance;
        fogEndDistance = RenderSettings.fogEndDistance;
        skybox = RenderSettings.skybox;
    }
}
public class CopyTool : MonoBehaviour
{
    public bool fog = false;
    public Color fogColor = new Color(0.50f, 0.50f, 0.50f, 1);
    public FogMode fogMode = FogMode.ExponentialSquared;
    public float fogDensity = 0.01f;
    public float linearFogStart = 0f;
    public float linearFogEnd = 300;
    public Color ambientLight = new Color(0.20f, 0.20f, 0.20f, 1);
    public float haloStrength = 0.5f;
    public float flareStrength = 1.0f;
    public Material skyboxMaterial = null;

    public Transform saveTrans;
}
