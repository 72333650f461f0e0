// Stand-in for UnityEngine.Application (Unity 4 API): level loading of empty scenes, persistentDataPath set by the host, Quit.
namespace UnityEngine
{
    public static class Application
    {
        internal static string s_PersistentDataPath = ".";
        internal static string s_LoadedLevelName = "";

        public static string persistentDataPath { get { return s_PersistentDataPath; } }

        /// <summary>
        /// Fixed values here; in Unity isEditor is true inside the editor, and isPlaying is false
        /// there outside play mode.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        /// <summary>Loads the (empty) scene at the end of this frame: every root not kept by DontDestroyOnLoad is destroyed.</summary>
        public static void LoadLevel(string name)
        {
            Engine.QueueLevelLoad(name, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.QueueLevelLoad(levelName, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return Engine.QueueLevelLoad(levelName, true);
        }

        /// <summary>Ends the host's loop (EngineHost.QuitRequested); scripts get OnApplicationQuit at the end of the frame.</summary>
        public static void Quit()
        {
            Engine.s_QuitRequested = true;
        }

        internal static void Reset(string persistentDataPath)
        {
            s_PersistentDataPath = persistentDataPath;
            s_LoadedLevelName = "";
            backgroundLoadingPriority = ThreadPriority.Normal;
        }
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    /// <summary>Stand-in for UnityEngine.AsyncOperation: a level load or unload that completes at the end of the frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }

    }
}
