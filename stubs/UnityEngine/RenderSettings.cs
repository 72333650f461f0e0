// Stand-in for UnityEngine.RenderSettings and FogMode (Unity 4 API): fog and skybox values the scripts set and read back.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static FogMode fogMode { get; set; }
        public static Material skybox { get; set; }

        internal static void Reset()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
            fogMode = FogMode.ExponentialSquared;
            skybox = null;
        }
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }
}
