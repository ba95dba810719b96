// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn; labels drawn in the last
// OnGUI pass are kept for `show`, and a GUI.Button answers true when the frame's tap (typed
// command `tap X Y`, screen pixels from the top left) falls in its rect.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static List<string> labels = new List<string>(), drawing = new List<string>();
        static Vector2? tapAt;
        static bool tapUsed;
        internal static Vector2? tap { get { return tapAt; } set { tapAt = value; tapUsed = false; } }

        internal static void BeginFrame()
        {
            labels = drawing;
            drawing = new List<string>();
            if (tapUsed) tapAt = null;
            tapUsed = tapAt.HasValue;
        }

        public static bool Button(Rect r, string text) { return Hit(r); }
        public static bool Button(Rect r, string text, GUIStyle style) { return Hit(r); }
        static bool Hit(Rect r) { return tap.HasValue && r.Contains(tap.Value); }

        public static void Label(Rect r, string text, GUIStyle style) { drawing.Add(text); }
        public static void DrawTexture(Rect r, Texture image) { }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivot) { }
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material m) { }
    }
}
