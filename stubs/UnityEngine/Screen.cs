// Stand-in for UnityEngine.Screen, Resolution, SystemInfo and QualitySettings (Unity 4 API): a fixed 1280x720 screen and plain device values.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Width and height stay fixed at 1280x720 in this stub, unlike Unity, where Screen reports
        /// the actual window size and currentResolution the display's.
        /// </summary>
        internal static int s_Width = 1280;
        internal static int s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = s_Width;
                r.height = s_Height;
                return r;
            }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class SystemInfo
    {
        public static int graphicsMemorySize { get { return 512; } }
        public static int graphicsPixelFillrate { get { return 1000; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static int processorCount { get { return 2; } }
        public static int systemMemorySize { get { return 1024; } }
    }

    public static class QualitySettings
    {
        public static int pixelLightCount { get; set; }
    }
}
