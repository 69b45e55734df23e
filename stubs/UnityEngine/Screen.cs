// Stand-in for UnityEngine's Screen: a fixed 1280x720 display whose size SetResolution changes.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// Always 96 here, whereas Unity reports the display's actual DPI.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }

        /// <summary>
        /// The new size takes effect at once here, while Unity applies a resolution change only
        /// after the current frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }

        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }

        internal static void Reset() { width = 1280; height = 720; fullScreen = false; }
    }
}
