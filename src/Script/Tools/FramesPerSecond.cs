/*
 * Measures an averaged frame rate, shows a tip when a new scene is entered, and picks a graphics
 * quality level from device specs. Update sums instantaneous rates each frame and stores their
 * mean in fps every updateInterval seconds. Start keeps the object across scenes and subscribes
 * OnEvent to the global event bus. OnDestroy removes those subscriptions.
 */
using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
    private const string DemoMark = "Demo";
    private float accum;
    private int frames;
    private float timeleft;
    public static FramesPerSecond mInstance;
    public float updateInterval = 1f;
    [HideInInspector]
    public int fps = 1;
    public int frameRates = 60;
    private string sceneResName = string.Empty;

    void Awake()
    {
        // The most recently awakened instance becomes mInstance.
        mInstance = this;
    }

    void Start()
    {
        timeleft = updateInterval;
        DontDestroyOnLoad(gameObject);
        GlobalEvent.Instance.Subscribe(GlobalEventKey.LoadInteractObjects, OnEvent);
        GlobalEvent.Instance.Subscribe(GlobalEventKey.EnterNewScene, OnEvent);
    }

    void OnDestroy()
    {
        GlobalEvent.Instance.Unsubscribe(GlobalEventKey.LoadInteractObjects, OnEvent);
        GlobalEvent.Instance.Unsubscribe(GlobalEventKey.EnterNewScene, OnEvent);
    }

    private void OnEvent(string eventId, object para)
    {
        if (eventId == GlobalEventKey.LoadInteractObjects)
        {
        }
        else if (eventId == GlobalEventKey.EnterNewScene)
        {
            string sceneName = para.ToString();
            // Scene names containing either substring are skipped, so no tip is shown and
            // sceneResName keeps its old value.
            if (sceneName.Contains("chongdong") || sceneName.Contains("yun"))
                return;
            sceneResName = para.ToString();
            UIManager.UIEventNotify(UIEventType.ShowMainTips, para.ToString());
        }
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds timeScale divided by deltaTime, so a slowed game reports a lower rate.
        accum += Time.timeScale / Time.deltaTime;
        frames++;
        if (timeleft <= 0.0)
        {
            // accum is truncated before the integer division; for example, 60 frames of 1/60 s at
            // timeScale 1 give accum 3600 and fps 60.
            fps = (int)accum / frames;
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }

    /// <summary>
    /// 根据设备性能自动设置画质
    /// </summary>
    public static void AutoSetQuality()
    {
        // The estimate runs once, because QualityChecked is then set and later calls keep the
        // stored level.
        if (!SaveDataManager.QualityChecked)
        {
            int pixels = Screen.width * Screen.height;
            float fillrate = SystemInfo.graphicsPixelFillrate;
            int shaderLevel = SystemInfo.graphicsShaderLevel;
            int memory = SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;
            int processors = SystemInfo.processorCount;
            // A negative fill rate is replaced by an estimate built from shader level, core count,
            // memory and screen size.
            if (fillrate < 0f)
            {
                if (shaderLevel <= 10)
                    fillrate = 1000f;
                else if (shaderLevel <= 20)
                    fillrate = 1300f;
                else if (shaderLevel <= 30)
                    fillrate = 2000f;
                else
                    fillrate = 3000f;

                if (processors <= 1)
                    fillrate *= 0.5f;
                else if (processors <= 2)
                    fillrate *= 1f;
                else if (processors <= 4)
                    fillrate *= 1.5f;
                else
                    fillrate *= 2f;

                if (memory <= 256)
                    fillrate *= 0.25f;
                else if (memory <= 512)
                    fillrate *= 0.5f;
                else if (memory <= 1024)
                    fillrate *= 1f;
                else if (memory <= 2048)
                    fillrate *= 2f;
                else
                    fillrate *= 3f;

                if (pixels <= 384000)
                    fillrate *= 1.25f;
                else if (pixels <= 921600)
                    fillrate *= 1f;
                else if (pixels <= 2073600)
                    fillrate *= 0.75f;
                else
                    fillrate *= 0.5f;
            }

            // Example: shader level 30 gives 2000, four cores ×1.5 give 3000, 1500 MB memory ×2
            // gives 6000, and a 1920×1080 screen (2073600 pixels) ×0.75 gives 4500, which lands in
            // quality 1.
            int quality = 0;
            if (fillrate <= 3000f)
                quality = 0;
            else if (fillrate <= 6000f)
                quality = 1;
            else
                quality = 2;

            RuntimeGlobalValue.QALevel = (RuntimeGlobalValue.QualityLevel)quality;
            SaveDataManager.QualityChecked = true;
        }
        else
        {
            RuntimeGlobalValue.QALevel = RuntimeGlobalValue.QALevel;
        }
    }
}
