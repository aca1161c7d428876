// Stand-in for Unity's display settings: Screen, QualitySettings, Cursor and RenderSettings
// keep what the game sets; there is no real display.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity lists the display's modes, while this stub always has these three.
        /// </summary>
        static readonly Resolution[] all =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        static Resolution current = all[2];

        public static int width { get { return current.width; } }
        public static int height { get { return current.height; } }
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions { get { return (Resolution[])all.Clone(); } }
        public static Resolution currentResolution { get { return current; } }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Unity switches when the frame ends, while in this stub width and height change at
            // once.
            current = new Resolution { width = width, height = height, refreshRate = 60 };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static readonly string[] levels = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        internal static int level = 5;
        public static string[] names { get { return (string[])levels.Clone(); } }
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, levels.Length - 1); }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>
        /// Unity changes the cursor image, while this stub ignores every argument.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}
