// Stand-in for the Unity player itself (the driver, own API of this stand-in, not Unity's): resets the engine and runs frames for the host and the tests.
namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Length of one frame in unscaled seconds (1/30 s).</summary>
        public const float FrameSeconds = Time.FrameStep;

        /// <summary>
        /// A fresh engine: every object destroyed (scripts get OnDisable/OnDestroy), time 0, level "", Random seed fixed,
        /// input cleared, quit flag cleared, loaded assets forgotten; persistentDataPath points at this folder.
        /// </summary>
        public static void Reset(string persistentDataPath)
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Random.ResetSeed();
            Physics.Reset();
            Resources.Reset();
            RenderSettings.Reset();
            AudioListener.Reset();
            Animation.ResetAll();
            Application.Reset(System.IO.Path.GetFullPath(persistentDataPath));
        }

        /// <summary>
        /// One frame: time advances, input of this frame, Start of new scripts, FixedUpdate + physics messages,
        /// Update, Invoke, coroutines, animations, LateUpdate, end-of-frame coroutines, destroy queue, level loads.
        /// </summary>
        public static void Frame()
        {
            Engine.Frame();
        }

        /// <summary>Runs frames for this many seconds of unscaled time (ends even when timeScale is 0); returns early if the game quits.</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = (int)System.Math.Round(seconds / FrameSeconds);
            if (frames < 1 && seconds > 0f) frames = 1;
            for (int i = 0; i < frames && !QuitRequested; i++) Engine.Frame();
        }

        /// <summary>True once a script has called Application.Quit.</summary>
        public static bool QuitRequested { get { return Engine.s_QuitRequested; } }

        /// <summary>The key is down (GetKeyDown/GetKey) during the next frame and up (GetKeyUp) in the frame after.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        /// <summary>Mouse position (pixels) and left button state from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool buttonHeld)
        {
            Input.SetMouse(position, buttonHeld);
        }

        /// <summary>The build holds no asset at this Resources path (an authored prefab that a level has not): loading it gives null.</summary>
        public static void LeaveOutAsset(string path)
        {
            Resources.s_LeftOut.Add(path);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active script, as the phone does when the app goes to the background.</summary>
        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused, true);
        }
    }
}
